/*
 * Reads section names, key names and values from an INI file through the Win32
 * GetPrivateProfileString function, doubling the result buffer until the answer fits. Only
 * GetEntryValue has a managed fallback, used when kernel32 can't be loaded; the list readers log
 * any error and return null.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace talnenia.SmartUpdater
{
    public class IniFileReader
    {
        /// <summary>
        /// Overloads of one export: the int parameters let the list calls pass 0 as a null section
        /// or key.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string Section, string Key, string Value, StringBuilder Result, int Size, string FileName);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string Section, int Key, string Value, [MarshalAs(UnmanagedType.LPArray)] byte[] Result, int Size, string FileName);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(int Section, string Key, string Value, [MarshalAs(UnmanagedType.LPArray)] byte[] Result, int Size, string FileName);

        public String path;

        public IniFileReader(String INIPath)
        {
            path = INIPath;
        }

        public String[] GetSectionNames()
        {
            try
            {
                // A list that doesn't fit comes back with length maxsize-2, so the buffer doubles
                // from 500 until the length is smaller.
                for (int maxsize = 500; true; maxsize *= 2)
                {
                    byte[] bytes = new byte[maxsize];
                    int size = GetPrivateProfileString(0, "", "", bytes, maxsize, this.path);

                    if (size < maxsize - 2)
                    {
                        // Names come joined by null bytes with a trailing null; dropping that null
                        // and splitting turns a, null, b, null into a and b. An empty result gives
                        // one empty string, and non-ASCII bytes decode as '?'.
                        string sectionNames = Encoding.ASCII.GetString(bytes, 0, size - (size > 0 ? 1 : 0));
                        return sectionNames.Split(Convert.ToChar(0));
                    }
                }
            }
            catch (Exception e)
            {
                UpdaterUtil.Log(Controller.Utils.GetCurrentMethodName(), e);
            }
            return null;
        }

        public String[] GetEntryNames(String section)
        {
            try
            {
                for (int maxsize = 500; true; maxsize *= 2)
                {
                    byte[] bytes = new byte[maxsize];
                    // Key 0 lists every key in the section, in the same form that GetSectionNames
                    // parses.
                    int size = GetPrivateProfileString(section, 0, "", bytes, maxsize, this.path);
                    if (size < maxsize - 2)
                    {
                        string entries = Encoding.ASCII.GetString(bytes, 0, size - (size > 0 ? 1 : 0));
                        return entries.Split(Convert.ToChar(0));
                    }
                }
            }
            catch (Exception e)
            {
                UpdaterUtil.Log(Controller.Utils.GetCurrentMethodName(), e);
            }
            return null;
        }


        public String GetEntryValue(string section, string entry)
        {
            try
            {
                // A truncated value has length maxsize-1, so the buffer doubles from 250 until the
                // value is shorter; a missing key yields the empty default.
                for (int maxsize = 250; true; maxsize *= 2)
                {
                    StringBuilder sb = new StringBuilder(maxsize);

                    if (GetPrivateProfileString(section, entry, "", sb, maxsize, this.path) < (maxsize - 1))
                    {
                        return sb.ToString();
                    }
                }
            }
            catch (DllNotFoundException)
            {
                return ReadEntryValue(section, entry);
            }
            catch (Exception e)
            {
                UpdaterUtil.Log(Controller.Utils.GetCurrentMethodName(), e);
            }
            return "";
        }

        /// <summary>
        /// Where kernel32 is absent (Mono outside Windows): reads the entry from the file itself,
        /// as GetPrivateProfileString does (names without case, the first match wins).
        /// </summary>
        private String ReadEntryValue(string section, string entry)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            bool inSection = false;
            foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Every header resets inSection, so only keys up to the next header count; a
                    // repeated header for the same section is searched again.
                    inSection = line.Substring(1, line.Length - 2).Trim().Equals(section, StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim().Equals(entry, StringComparison.OrdinalIgnoreCase))
                {
                    // Everything after the first '=' is the value: key = a=b yields a=b.
                    return line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return "";
        }
    }
}
