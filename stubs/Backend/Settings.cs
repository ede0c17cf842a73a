// Stand-in for the back-end SDK's user settings store talnenia.Controller.SQLite (UserDBController,
// its typed UserData and NameValueColumns). The tables of name/value rows, the list settings and
// the history rows are kept in one JSON file, by default
// %LOCALAPPDATA%\talnenia\UserDB.json; the environment variable TALNENIA_USERDB names another file.
// Until that file is written, the store holds the installed defaults of UserDB.default.json
// (in the program's folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace talnenia.Controller.SQLite
{
    /// <summary>
    /// One name/value row of a settings table.
    /// </summary>
    public partial class NameValueColumns
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// One history entry, as InsertHistory receives it.
    /// </summary>
    public partial class HistoryRow
    {
        public string ToolId { get; set; }
        public string Description { get; set; }
        public string Count { get; set; }
        public string HistoryType { get; set; }
        public string Ticks { get; set; }
        public string Detail { get; set; }
    }

    public partial class UserDBController
    {
        /// <summary>
        /// The file's content.
        /// </summary>
        private partial class Store
        {
            public Dictionary<string, List<NameValueColumns>> Tables = new Dictionary<string, List<NameValueColumns>>();
            public Dictionary<string, string[]> Lists = new Dictionary<string, string[]>();
            public List<HistoryRow> History = new List<HistoryRow>();
        }

        private static readonly object s_Lock = new object();
        private static UserDBController s_Instance;
        private Store m_Store = new Store();
        private DateTime m_LoadedWriteTime;
        private string m_LoadedPath;
        private readonly UserData m_UserData;

        private UserDBController()
        {
            m_UserData = new UserData(this);
            Load();
        }

        public static UserDBController Instance
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_Instance == null)
                        s_Instance = new UserDBController();
                    return s_Instance;
                }
            }
        }

        /// <summary>
        /// The JSON file of the store: TALNENIA_USERDB, else UserDB.json in the talnenia folder of
        /// the user's local application data.
        /// </summary>
        public static string StorePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("TALNENIA_USERDB");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "talnenia", "UserDB.json");
                return Path.GetFullPath(path);
            }
        }

        /// <summary>
        /// The list-valued tables, typed; change them, then call SaveUserData.
        /// </summary>
        public UserData UserData { get { return m_UserData; } }

        /// <summary>
        /// The stored value, or null when the table holds no such name.
        /// </summary>
        public string SelectValue(string table, string key)
        {
            lock (s_Lock)
            {
                Refresh();
                var row = Find(table, key);
                return row == null ? null : row.Value;
            }
        }

        /// <summary>
        /// True only for a stored "True" (any case).
        /// </summary>
        public bool SelectBoolValue(string table, string key)
        {
            bool value;
            return bool.TryParse(SelectValue(table, key), out value) && value;
        }

        /// <summary>
        /// Adds or replaces the row; the value is stored as its text (a bool as "True"/"False").
        /// With save false the change waits for SaveUserData.
        /// </summary>
        public void InsertValue(string table, string key, object value, bool save = true)
        {
            lock (s_Lock)
            {
                if (save)
                    Refresh();
                string text = value == null ? null : value.ToString();
                var row = Find(table, key);
                if (row != null)
                    row.Value = text;
                else
                    Rows(table).Add(new NameValueColumns { Name = key, Value = text });
                if (save)
                    Save();
            }
        }

        public void DeleteValue(string table, string key)
        {
            lock (s_Lock)
            {
                Refresh();
                Rows(table).RemoveAll(r => r.Name == key);
                Save();
            }
        }

        public void InsertHistory(string toolId, string description, string count, string historyType, string ticks, string detail)
        {
            lock (s_Lock)
            {
                Refresh();
                m_Store.History.Add(new HistoryRow
                {
                    ToolId = toolId,
                    Description = description,
                    Count = count,
                    HistoryType = historyType,
                    Ticks = ticks,
                    Detail = detail
                });
                Save();
            }
        }

        public void SaveUserData()
        {
            lock (s_Lock)
                Save();
        }

        /// <summary>
        /// Reads the file again, dropping changes not saved.
        /// </summary>
        public void PrepareUserData()
        {
            lock (s_Lock)
                Load();
        }

        internal NameValueColumns[] GetTable(string table)
        {
            lock (s_Lock)
            {
                Refresh();
                return Rows(table).Select(r => new NameValueColumns { Name = r.Name, Value = r.Value }).ToArray();
            }
        }

        internal void SetTable(string table, NameValueColumns[] rows)
        {
            lock (s_Lock)
                m_Store.Tables[table] = (rows ?? new NameValueColumns[0]).Select(r => new NameValueColumns { Name = r.Name, Value = r.Value }).ToList();
        }

        internal string[] GetList(string name)
        {
            lock (s_Lock)
            {
                Refresh();
                string[] list;
                return m_Store.Lists.TryGetValue(name, out list) && list != null ? (string[])list.Clone() : new string[0];
            }
        }

        internal void SetList(string name, string[] list)
        {
            lock (s_Lock)
                m_Store.Lists[name] = list == null ? new string[0] : (string[])list.Clone();
        }

        private List<NameValueColumns> Rows(string table)
        {
            List<NameValueColumns> rows;
            if (!m_Store.Tables.TryGetValue(table, out rows) || rows == null)
                m_Store.Tables[table] = rows = new List<NameValueColumns>();
            return rows;
        }

        private NameValueColumns Find(string table, string key)
        {
            List<NameValueColumns> rows;
            if (!m_Store.Tables.TryGetValue(table, out rows) || rows == null)
                return null;
            return rows.FirstOrDefault(r => r.Name == key);
        }

        /// <summary>
        /// Another process (the updater, the toaster) may have written the file since it was read,
        /// or TALNENIA_USERDB may now name another file.
        /// </summary>
        private void Refresh()
        {
            string path = StorePath;
            if (path != m_LoadedPath || (File.Exists(path) && File.GetLastWriteTimeUtc(path) != m_LoadedWriteTime))
                Load();
        }

        private void Load()
        {
            string path = StorePath;
            m_Store = new Store();
            m_LoadedPath = path;
            m_LoadedWriteTime = default(DateTime);
            // A store not written yet holds the settings the product installs with.
            string source = File.Exists(path) ? path : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserDB.default.json");
            if (!File.Exists(source))
                return;
            try
            {
                m_Store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(source)) ?? new Store();
                m_LoadedWriteTime = File.GetLastWriteTimeUtc(path);
            }
            catch (Exception ex)
            {
                Controller.Log("UserDBController.Load " + path, ex);
            }
        }

        private void Save()
        {
            string path = StorePath;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string temp = path + ".tmp";
                File.WriteAllText(temp, JsonConvert.SerializeObject(m_Store, Formatting.Indented));
                if (File.Exists(path))
                    File.Delete(path);
                File.Move(temp, path);
                m_LoadedPath = path;
                m_LoadedWriteTime = File.GetLastWriteTimeUtc(path);
            }
            catch (Exception ex)
            {
                Controller.Log("UserDBController.Save " + path, ex);
            }
        }
    }

    /// <summary>
    /// The list-valued settings. The NameValueColumns arrays are the rows of the table of the same
    /// name (ControllerTables); the arrays are copies, so a change is made by assigning a new array
    /// and calling SaveUserData.
    /// </summary>
    public partial class UserData
    {
        private readonly UserDBController m_Owner;

        internal UserData(UserDBController owner)
        {
            m_Owner = owner;
        }

        public NameValueColumns[] SSExclusionExtensionTable
        {
            get { return m_Owner.GetTable(ControllerTables.SSExclusionExtensionTable); }
            set { m_Owner.SetTable(ControllerTables.SSExclusionExtensionTable, value); }
        }

        public string[] SSExclusionFilePath
        {
            get { return m_Owner.GetList("SSExclusionFilePath"); }
            set { m_Owner.SetList("SSExclusionFilePath", value); }
        }

        public string[] SSExclusionFolderPath
        {
            get { return m_Owner.GetList("SSExclusionFolderPath"); }
            set { m_Owner.SetList("SSExclusionFolderPath", value); }
        }

        public NameValueColumns[] ExclusionTable
        {
            get { return m_Owner.GetTable(ControllerTables.ExclusionTable); }
            set { m_Owner.SetTable(ControllerTables.ExclusionTable, value); }
        }

        public NameValueColumns[] InternetExclusionTable
        {
            get { return m_Owner.GetTable(ControllerTables.InternetExclusionTable); }
            set { m_Owner.SetTable(ControllerTables.InternetExclusionTable, value); }
        }

        public NameValueColumns[] StartupOptimizerKeepOnTable
        {
            get { return m_Owner.GetTable(ControllerTables.StartupOptimizerKeepOnTable); }
            set { m_Owner.SetTable(ControllerTables.StartupOptimizerKeepOnTable, value); }
        }

        public NameValueColumns[] RegistrySafetyNet
        {
            get { return m_Owner.GetTable(ControllerTables.RegistrySafetyNet); }
            set { m_Owner.SetTable(ControllerTables.RegistrySafetyNet, value); }
        }

        public NameValueColumns[] JunkFilePatternsTable
        {
            get { return m_Owner.GetTable(ControllerTables.JunkFilePatternsTable); }
            set { m_Owner.SetTable(ControllerTables.JunkFilePatternsTable, value); }
        }

        public NameValueColumns[] ActiveCareInternetTools
        {
            get { return m_Owner.GetTable(ControllerTables.ActiveCareInternetTools); }
            set { m_Owner.SetTable(ControllerTables.ActiveCareInternetTools, value); }
        }

        public NameValueColumns[] ActiveCareWindowsTools
        {
            get { return m_Owner.GetTable(ControllerTables.ActiveCareWindowsTools); }
            set { m_Owner.SetTable(ControllerTables.ActiveCareWindowsTools, value); }
        }
    }
}
