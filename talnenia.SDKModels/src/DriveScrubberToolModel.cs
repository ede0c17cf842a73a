namespace talnenia.SDKModels
{
    using talnenia.Common;
    using talnenia.SDKCommon;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Management;

    public class DriveScrubberToolModel : ToolModelBase
    {
        public static bool FormatDrive(string driveLetter, string fileSystem = "FAT32", bool quickFormat = true, int clusterSize = 4096, string label = "DS",
            bool enableCompression = false)
        {
            // Only a two-character form such as "E:" passes; this check is also all that keeps the
            // letter from breaking out of the quoted WQL text below.
            if (driveLetter.Length != 2 || driveLetter[1] != ':' || !char.IsLetter(driveLetter[0]))
                return false;

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Volume WHERE DriveLetter = '" + driveLetter + "'");

            // Returns false when no volume matches or when the Format call reports a non-zero code.
            bool formatted = false;
            foreach (ManagementObject windowsDrive in searcher.Get())
            {
                object result = windowsDrive.InvokeMethod("Format",
                    new object[] { fileSystem, quickFormat,
                                                    clusterSize, label, enableCompression });
                if (result == null || Convert.ToUInt32(result) != 0)
                    return false;
                formatted = true;
            }

            return formatted;
        }

        public DriveScrubberToolModel(object toolResult) : base(toolResult)
        {
        }

        internal override ToolResultModelBase GetResultModel(dynamic RawResult)
        {
            return new DriveScrubberToolResult(RawResult);
        }

        public DriveScrubberToolResult PerformAction(ActionEnum action, string Profile, bool SaveResult)
        {
            return (DriveScrubberToolResult)this.PerformAction(action, Profile, SaveResult, "");
        }

        public DriveScrubberToolResult PerformDriveScrubberRepair(string drive, bool wipe_drive, bool boot_drive,
            TWipeMethods wipe_method = TWipeMethods.twmDOD, string wipe_pattern = "", int wipe_passes = 1, bool SaveResult = true)
        {
            // An empty drive or a request to wipe a boot drive yields null instead of a result.
            if ((drive == "") || (wipe_drive && boot_drive))
                return null;

            string ProfileType = ProfileEnum.advanced.ToString();
            JObject Parameters = new JObject();

            // Only the first character is sent, so "E:" and "E" both become "E".
            if (drive.Length > 0)
                Parameters["drive"] = drive[0].ToString();
            Parameters["wipe_drive"] = wipe_drive;
            Parameters["boot_drive"] = boot_drive;
            Parameters["wipe_method"] = (int)wipe_method;

            // An empty pattern is replaced by the fixed default pattern string.
            if (wipe_pattern == "")
                Parameters["wipe_pattern"] = "0101010101010101010101";
            else
                Parameters["wipe_pattern"] = wipe_pattern;

            Parameters["wipe_passes"] = wipe_passes;

            // Repairs always run under the advanced profile.
            return (DriveScrubberToolResult)Profiles[ProfileType].PerformAction(ActionEnum.repair, Parameters.ToString(), SaveResult, "");
        }

        public enum TWipeMethods
        {
            twmDOD,         //default
            twmCustomPattern,
            twmCustomRandom,
            MinimalWipe
        };
    }
}
