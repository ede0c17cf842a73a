// Stand-in for the Windows Shell COM library "Microsoft Shell Controls And Automation"
// (Interop.Shell32): only the members talnenia.Common's UpdaterUtil.UnZip calls. A folder opened on
// a .zip file lists the archive's top-level entries; CopyHere extracts such an entry (a file or a
// whole folder) into the target folder, or copies a plain file.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Shell32
{
    public class Shell
    {
        public Folder NameSpace(object vDir)
        {
            return new Folder((string)vDir);
        }
    }

    public class FolderItem
    {
        internal string ZipFile;
        public string Path { get; internal set; }
        public string Name { get; internal set; }
    }

    public class FolderItems : IEnumerable
    {
        private readonly List<FolderItem> m_Items;
        internal FolderItems(List<FolderItem> items) { m_Items = items; }
        public int Count { get { return m_Items.Count; } }
        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
    }

    public class Folder
    {
        private readonly string m_Path;
        internal Folder(string path) { m_Path = path; }

        public FolderItems Items()
        {
            if (File.Exists(m_Path))
            {
                using (ZipArchive zip = ZipFile.OpenRead(m_Path))
                {
                    return new FolderItems(zip.Entries.Select(e => e.FullName.Replace('\\', '/').Split('/')[0]).Distinct()
                        .Select(n => new FolderItem { ZipFile = m_Path, Name = n, Path = System.IO.Path.Combine(m_Path, n) }).ToList());
                }
            }
            return new FolderItems(Directory.EnumerateFileSystemEntries(m_Path)
                .Select(p => new FolderItem { Name = System.IO.Path.GetFileName(p), Path = p }).ToList());
        }

        /// <param name="vOptions">FOF_* flags; the copy is silent and overwrites whatever they say</param>
        public void CopyHere(object vItem, object vOptions)
        {
            FolderItem item = (FolderItem)vItem;
            if (item.ZipFile == null)
            {
                File.Copy(item.Path, System.IO.Path.Combine(m_Path, item.Name), true);
                return;
            }
            using (ZipArchive zip = ZipFile.OpenRead(item.ZipFile))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string name = entry.FullName.Replace('\\', '/');
                    if (name != item.Name && !name.StartsWith(item.Name + "/"))
                    {
                        continue;
                    }
                    string target = System.IO.Path.GetFullPath(System.IO.Path.Combine(m_Path, name));
                    if (name.EndsWith("/"))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
        }
    }
}
