// Stand-in for the antivirus engine's definitions updater (SM.SystemShield.AVDefsDownloader) that
// the updater's AVDownloader drives (talnenia.SmartUpdater, -avdefs / -installAVEngine). The engine
// keeps its definition files in the AVDefs folder beside the settings store. A definitions file of
// this stand-in is text whose first line is the definitions version it brings; the version loaded
// is the one of the last file applied, else the engine's built-in one (vsecapi's DatVersion).
using System;
using System.IO;
using System.Linq;

namespace SM.SystemShield
{
    public partial class AVDefsDownloader : IDisposable
    {
        private bool m_Disposed;

        internal static string DefsFolder { get { return Path.Combine(talnenia.Controller.Controller.DataFolder, "AVDefs"); } }

        private static string VersionFile { get { return Path.Combine(DefsFolder, "defs.version"); } }

        /// <summary>
        /// Loads the engine's definitions updater: it loads where the engine is installed
        /// (Controller.IsAVInstalled).
        /// </summary>
        public bool Init()
        {
            Directory.CreateDirectory(DefsFolder);
            return !m_Disposed && talnenia.Controller.Controller.Instance.IsAVInstalled();
        }

        public string GetDefVersion()
        {
            return LoadedVersion;
        }

        internal static string LoadedVersion
        {
            get { return File.Exists(VersionFile) ? File.ReadAllText(VersionFile).Trim() : vsecapi.CVSEEngine.DatVersion; }
        }

        /// <summary>
        /// Copies the definition files into the engine's folder, in order, and loads the version
        /// the last one brings.
        /// </summary>
        public void UpdateDatFiles(string[] files)
        {
            if (m_Disposed)
                throw new ObjectDisposedException(GetType().Name);
            Directory.CreateDirectory(DefsFolder);
            foreach (string file in files)
            {
                string version = File.ReadLines(file).FirstOrDefault();
                if (string.IsNullOrWhiteSpace(version))
                    throw new InvalidDataException("Not a definitions file: " + file);
                File.Copy(file, Path.Combine(DefsFolder, Path.GetFileName(file)), true);
                File.WriteAllText(VersionFile, version.Trim());
            }
        }

        /// <summary>
        /// Stops the updater: later updates are refused.
        /// </summary>
        public void Dispose()
        {
            m_Disposed = true;
        }
    }
}
