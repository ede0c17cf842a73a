using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace talnenia.Infrastructure
{
    public static class ResourceUtil
    {
        private static Dictionary<int, string> idStringTable;

        /// <summary>
        /// The texts of the engine's numbered messages: the strings of the program's resources
        /// whose name is a number, in the current UI language.
        /// </summary>
        public static IDictionary<int, string> IDStringTable
        {
            get
            {
                if (idStringTable == null)
                {
                    var table = new Dictionary<int, string>();
                    ResourceSet resources = talnenia.Resources.Resources.Resources.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
                    foreach (DictionaryEntry entry in resources)
                    {
                        int id;
                        if (entry.Value is string && int.TryParse((string)entry.Key, out id))
                        {
                            table[id] = (string)entry.Value;
                        }
                    }
                    idStringTable = table;
                }
                return idStringTable;
            }
        }
    }
}
