// Stand-in for the antivirus engine's interop assemblies vsecapi (scanning, real-time protection,
// settings, detections) and vsecqrt (the quarantine). Its only signature is the standard EICAR
// test string: a scan reports one detection for each file holding it, then acts as the scanning
// mode says (quarantine, delete, or report only). The quarantine keeps each file with a small JSON
// description in the Quarantine folder beside the settings store; restore moves the file back,
// delete removes it. Settings live in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace vsecapi
{
    public enum tagActiveProtectionScanningMode
    {
        eActiveProtectionScanningModeOff,
        eActiveProtectionScanningModeQuarantine,
        eActiveProtectionScanningModeDisinfectQuarantine,
        eActiveProtectionScanningModeScanDelete,
        eActiveProtectionScanningModeDisinfect,
    }

    public enum tagMacroDisinfectLevel
    {
        eMacroDisinfectLevelRemoveMacroVariants,
        eMacroDisinfectLevelRemoveAllMacros,
    }

    [Flags]
    public enum tagIgnoreDetectionType
    {
        eIgnoreDetectionTypeNone = 0,
        eIgnoreDetectionTypeRemote = 1,
    }

    public enum tagScanResult
    {
        eScanResultClean,
        eScanResultInfected,
        eScanResultQuarantined,
        eScanResultDeleted,
        eScanResultFailed,
    }

    public enum tagDetectionType
    {
        eDetectionTypeVirus,
    }

    public enum tagComponentType
    {
        eComponentTypeFile,
    }

    public delegate void CVSEDetectEventHandler(CVSEObject obj, CVSEDetection detection);
    public delegate void CVSESettingsChangeEventHandler();
    public delegate void CVSEScanProgressEventHandler(string name, int scanned, int detected, int neutralized);

    /// <summary>
    /// Scan settings. Lists are pipe-separated ("C:\a|C:\b"; extensions as "txt", ".txt" or "*.txt").
    /// </summary>
    public partial class CVSESettings
    {
        public CVSESettings()
        {
            ScanAll = true;
            ScanRecursive = true;
        }

        /// <summary>
        /// False: only files whose extension can carry code are scanned.
        /// </summary>
        public bool ScanAll { get; set; }
        public bool ScanPacked { get; set; }
        public bool ScanRecursive { get; set; }
        /// <summary>
        /// False: links and junctions are not followed into.
        /// </summary>
        public bool FollowLinks { get; set; }
        public tagMacroDisinfectLevel MacroDisinfectLevel { get; set; }
        public tagIgnoreDetectionType IgnoreDetectionTypes { get; set; }
        public string ExcludedDirs { get; set; }
        public string ExcludedFiles { get; set; }
        public string ExcludedExtensions { get; set; }
    }

    /// <summary>
    /// A scanned object: the file, and what became of it.
    /// </summary>
    public partial class CVSEObject
    {
        public string Name { get; internal set; }
        public string ArchiveName { get; internal set; }
        public tagScanResult ScanResult { get; internal set; }
    }

    public partial class CVSEDetection
    {
        public string Name { get; internal set; }
        public tagDetectionType Type { get; internal set; }
        public tagComponentType ComponentType { get; internal set; }
    }

    public partial class CVSEVersion
    {
        /// <summary>
        /// The version the last applied definitions brought, else the built-in one.
        /// </summary>
        public string DatVersion { get { return SM.SystemShield.AVDefsDownloader.LoadedVersion; } }
    }

    /// <summary>
    /// On-demand scanning of a file or a folder. Each scanned file raises OnScanProgress with the
    /// running counts; each detection raises OnDetect after the file was handled as ScanningMode
    /// says (Off: reported only).
    /// </summary>
    public partial class CVSEScanner
    {
        private readonly CVSESettings m_Settings = new CVSESettings();
        private volatile bool m_Stop;
        private int m_Scanned, m_Detected, m_Neutralized;

        public CVSESettings Settings { get { return m_Settings; } }
        public tagActiveProtectionScanningMode ScanningMode { get; set; }

        public event CVSEDetectEventHandler OnDetect;
        public event CVSEScanProgressEventHandler OnScanProgress;

        public void Initialize()
        {
            m_Scanned = m_Detected = m_Neutralized = 0;
        }

        public void UnInitialize()
        {
            m_Stop = true;
        }

        /// <summary>
        /// Ends the scan running on another thread after the file in hand.
        /// </summary>
        public void Stop()
        {
            m_Stop = true;
        }

        /// <summary>
        /// Scans a file, or a folder (with its subfolders when Settings.ScanRecursive).
        /// </summary>
        public void Scan(string path)
        {
            m_Stop = false;
            if (File.Exists(path))
                ScanFile(path);
            else if (Directory.Exists(path))
                ScanFolder(path);
        }

        private void ScanFolder(string folder)
        {
            if (m_Stop || CVSEEngine.IsExcludedDir(m_Settings, folder))
                return;
            string[] files, folders;
            try
            {
                files = Directory.GetFiles(folder);
                folders = m_Settings.ScanRecursive ? Directory.GetDirectories(folder) : new string[0];
            }
            catch (Exception)
            {
                return; // unreadable folder
            }
            foreach (string file in files)
            {
                if (m_Stop)
                    return;
                ScanFile(file);
            }
            foreach (string sub in folders)
            {
                if (!m_Settings.FollowLinks && (File.GetAttributes(sub) & FileAttributes.ReparsePoint) != 0)
                    continue;
                ScanFolder(sub);
            }
        }

        private void ScanFile(string file)
        {
            if (!CVSEEngine.IsScanned(m_Settings, file))
                return;
            m_Scanned++;
            CVSEObject obj;
            CVSEDetection detection;
            bool found;
            try
            {
                found = CVSEEngine.Check(file, ScanningMode, out obj, out detection);
            }
            catch (IOException)
            {
                return; // held open by another process
            }
            if (found)
            {
                m_Detected++;
                if (obj.ScanResult == tagScanResult.eScanResultQuarantined || obj.ScanResult == tagScanResult.eScanResultDeleted)
                    m_Neutralized++;
            }
            var progress = OnScanProgress;
            if (progress != null)
                progress(file, m_Scanned, m_Detected, m_Neutralized);
            var detect = OnDetect;
            if (detection != null && detect != null)
                detect(obj, detection);
        }
    }

    /// <summary>
    /// Real-time protection: once initialised, files created or changed under the user's profile
    /// folder are scanned and handled as ScanningMode says; Off scans nothing.
    /// </summary>
    [Guid("42C0AB1E-AA62-4C9C-BC16-B5D0ED048246")]
    public partial class CVSEActiveProtection
    {
        private readonly CVSESettings m_Settings = new CVSESettings();
        private readonly CVSEVersion m_Version = new CVSEVersion();
        private FileSystemWatcher m_Watcher;
        private tagActiveProtectionScanningMode m_Mode;

        public CVSESettings Settings { get { return m_Settings; } }
        public CVSEVersion Version { get { return m_Version; } }

        public event CVSEDetectEventHandler OnDetect;
        public event CVSESettingsChangeEventHandler OnSettingsChange;

        public tagActiveProtectionScanningMode ScanningMode
        {
            get { return m_Mode; }
            set
            {
                m_Mode = value;
                if (m_Watcher != null)
                    m_Watcher.EnableRaisingEvents = value != tagActiveProtectionScanningMode.eActiveProtectionScanningModeOff;
                var changed = OnSettingsChange;
                if (changed != null)
                    changed();
            }
        }

        public void Initialize()
        {
            m_Watcher = new FileSystemWatcher(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile))
            {
                IncludeSubdirectories = true,
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size,
            };
            m_Watcher.Created += OnFileEvent;
            m_Watcher.Changed += OnFileEvent;
            m_Watcher.Renamed += OnFileEvent;
            m_Watcher.EnableRaisingEvents = m_Mode != tagActiveProtectionScanningMode.eActiveProtectionScanningModeOff;
        }

        public void UnInitialize()
        {
            if (m_Watcher != null)
                m_Watcher.Dispose();
            m_Watcher = null;
        }

        /// <summary>
        /// The signature is built in; there are no definition files to read again.
        /// </summary>
        public void ReloadDatFiles()
        {
        }

        // One write raises Created and Changed at once: one event is handled at a time, so the
        // next finds a detected file gone.
        private readonly object m_EventLock = new object();

        private void OnFileEvent(object sender, FileSystemEventArgs e)
        {
            lock (m_EventLock)
                Handle(e);
        }

        private void Handle(FileSystemEventArgs e)
        {
            // The data folder (settings store, log, quarantine) is the engine's own.
            if (e.FullPath.StartsWith(CVSEEngine.DataFolder, StringComparison.OrdinalIgnoreCase)
                || !File.Exists(e.FullPath) || !CVSEEngine.IsScanned(m_Settings, e.FullPath)
                || CVSEEngine.IsExcludedDir(m_Settings, Path.GetDirectoryName(e.FullPath)))
                return;
            CVSEObject obj;
            CVSEDetection detection;
            // The writer may still hold the file: try again a few times.
            for (int attempt = 0; attempt < 5; attempt++)
            {
                try
                {
                    if (!CVSEEngine.Check(e.FullPath, m_Mode, out obj, out detection))
                        return;
                    var detect = OnDetect;
                    if (detect != null)
                        detect(obj, detection);
                    return;
                }
                catch (IOException)
                {
                    Thread.Sleep(200);
                }
            }
        }
    }

    /// <summary>
    /// The engine's one signature and what a detection does.
    /// </summary>
    internal static partial class CVSEEngine
    {
        internal const string DatVersion = "1.0";

        // The standard EICAR test string, kept in two parts so that this source file is not
        // itself a test file.
        private static readonly byte[] s_Eicar = Encoding.ASCII.GetBytes(
            @"X5O!P%@AP[4\PZX54(P^)7CC)7}$" + "EICAR-STANDARD-ANTIVIRUS-TEST-FILE!$H+H*");

        internal const string EicarName = "EICAR-Test-File";

        private static readonly string[] s_CodeExtensions =
        {
            ".exe", ".com", ".dll", ".sys", ".scr", ".pif", ".bat", ".cmd", ".vbs", ".vbe", ".js", ".jse",
            ".wsf", ".wsh", ".ps1", ".msi", ".jar", ".hta", ".lnk", ".doc", ".docm", ".dot", ".xls",
            ".xlsm", ".ppt", ".pptm", ".pdf", ".rtf", ".zip", ".rar", ".7z", ".cab",
        };

        internal static string DataFolder
        {
            get { return Path.GetDirectoryName(talnenia.Controller.SQLite.UserDBController.StorePath); }
        }

        internal static string QuarantineFolder { get { return Path.Combine(DataFolder, "Quarantine"); } }

        private static string[] Split(string list)
        {
            return string.IsNullOrEmpty(list) ? new string[0] : list.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal static bool IsExcludedDir(CVSESettings settings, string folder)
        {
            string full = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar);
            return Split(settings.ExcludedDirs).Any(d =>
            {
                string excluded = Path.GetFullPath(d).TrimEnd(Path.DirectorySeparatorChar);
                return full.Equals(excluded, StringComparison.OrdinalIgnoreCase)
                    || full.StartsWith(excluded + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
            });
        }

        internal static bool IsScanned(CVSESettings settings, string file)
        {
            string extension = Path.GetExtension(file);
            if (Split(settings.ExcludedFiles).Any(f => Path.GetFullPath(f).Equals(Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase)))
                return false;
            if (Split(settings.ExcludedExtensions).Any(x => ("." + x.TrimStart('*').TrimStart('.')).Equals(extension, StringComparison.OrdinalIgnoreCase)))
                return false;
            return settings.ScanAll || s_CodeExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks one file; on a detection handles it as the mode says and describes it.
        /// </summary>
        internal static bool Check(string file, tagActiveProtectionScanningMode mode, out CVSEObject obj, out CVSEDetection detection)
        {
            obj = new CVSEObject { Name = file, ArchiveName = "", ScanResult = tagScanResult.eScanResultClean };
            detection = null;
            if (!HoldsEicar(file))
                return false;

            detection = new CVSEDetection { Name = EicarName, Type = tagDetectionType.eDetectionTypeVirus, ComponentType = tagComponentType.eComponentTypeFile };
            try
            {
                switch (mode)
                {
                    case tagActiveProtectionScanningMode.eActiveProtectionScanningModeQuarantine:
                    // A test file holds nothing to disinfect: it is quarantined.
                    case tagActiveProtectionScanningMode.eActiveProtectionScanningModeDisinfectQuarantine:
                        vsecqrt.CVSEQuarantineStorage.Add(file, EicarName);
                        obj.ScanResult = tagScanResult.eScanResultQuarantined;
                        break;
                    case tagActiveProtectionScanningMode.eActiveProtectionScanningModeScanDelete:
                        File.Delete(file);
                        obj.ScanResult = tagScanResult.eScanResultDeleted;
                        break;
                    case tagActiveProtectionScanningMode.eActiveProtectionScanningModeDisinfect:
                        obj.ScanResult = tagScanResult.eScanResultFailed;
                        break;
                    default:
                        obj.ScanResult = tagScanResult.eScanResultInfected;
                        break;
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log("vsecapi: " + file, ex);
                obj.ScanResult = tagScanResult.eScanResultFailed;
            }
            return true;
        }

        /// <summary>
        /// Reads the file in blocks, keeping the tail of the last block so that a string split
        /// across two blocks is found.
        /// </summary>
        internal static bool HoldsEicar(string file)
        {
            try
            {
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    var buffer = new byte[65536 + s_Eicar.Length];
                    int kept = 0, read;
                    while ((read = stream.Read(buffer, kept, buffer.Length - kept)) > 0)
                    {
                        int length = kept + read;
                        for (int i = 0; i + s_Eicar.Length <= length; i++)
                        {
                            int j = 0;
                            while (j < s_Eicar.Length && buffer[i + j] == s_Eicar[j])
                                j++;
                            if (j == s_Eicar.Length)
                                return true;
                        }
                        kept = Math.Min(length, s_Eicar.Length - 1);
                        Buffer.BlockCopy(buffer, length - kept, buffer, 0, kept);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            return false;
        }
    }
}

namespace vsecqrt
{
    /// <summary>
    /// The quarantine: one storage, the Quarantine folder beside the settings store.
    /// </summary>
    [Guid("497EAC25-ACDE-4055-915B-DCE4F823DDB1")]
    public partial class CVSEQuarantineManager : IEnumerable
    {
        public void Initialize(int flags)
        {
        }

        public void UnInitialize()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return new[] { new CVSEQuarantineStorage() }.GetEnumerator();
        }
    }

    /// <summary>
    /// Each item is a file &lt;id&gt;.dat (the quarantined file) with &lt;id&gt;.json (its description).
    /// </summary>
    public partial class CVSEQuarantineStorage : IEnumerable
    {
        internal static string Folder { get { return vsecapi.CVSEEngine.QuarantineFolder; } }

        public IEnumerator GetEnumerator()
        {
            var items = new List<CVSEQuarantineItem>();
            if (Directory.Exists(Folder))
            {
                foreach (string description in Directory.GetFiles(Folder, "*.json").OrderBy(f => f))
                {
                    try
                    {
                        var item = JsonConvert.DeserializeObject<CVSEQuarantineItem>(File.ReadAllText(description));
                        item.Id = Path.GetFileNameWithoutExtension(description);
                        items.Add(item);
                    }
                    catch (Exception ex)
                    {
                        talnenia.Controller.Controller.Log("vsecqrt: " + description, ex);
                    }
                }
            }
            return items.GetEnumerator();
        }

        /// <summary>
        /// Moves the file into the quarantine.
        /// </summary>
        internal static void Add(string file, string reason)
        {
            Directory.CreateDirectory(Folder);
            long size = new FileInfo(file).Length;
            var item = new CVSEQuarantineItem
            {
                Id = Guid.NewGuid().ToString("N"),
                Name = Path.GetFullPath(file),
                Reason = reason,
                Owner = Environment.UserName,
                Date = DateTime.Now,
                SizeH = (int)(size >> 32),
                SizeL = (int)(size & 0xFFFFFFFF),
            };
            File.Move(file, item.DataFile);
            File.WriteAllText(item.DescriptionFile, JsonConvert.SerializeObject(item, Formatting.Indented));
        }
    }

    public partial class CVSEQuarantineItem
    {
        [JsonIgnore]
        internal string Id { get; set; }

        /// <summary>
        /// The file's original full path.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The detection's name.
        /// </summary>
        public string Reason { get; set; }
        public string Owner { get; set; }
        public DateTime Date { get; set; }
        public int SizeH { get; set; }
        public int SizeL { get; set; }

        internal string DataFile { get { return Path.Combine(CVSEQuarantineStorage.Folder, Id + ".dat"); } }
        internal string DescriptionFile { get { return Path.Combine(CVSEQuarantineStorage.Folder, Id + ".json"); } }

        public void Delete()
        {
            File.Delete(DataFile);
            File.Delete(DescriptionFile);
        }

        /// <summary>
        /// Moves the file back to where it was, replacing a file of that name.
        /// </summary>
        public void ForceRestore()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Name));
            if (File.Exists(Name))
                File.Delete(Name);
            File.Move(DataFile, Name);
            File.Delete(DescriptionFile);
        }
    }
}
