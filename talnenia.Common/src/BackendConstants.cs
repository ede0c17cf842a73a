using System;

namespace talnenia.Common
{
    /// <summary>
    /// Download and upload locations. They lie under one base address, taken from the
    /// TALNENIA_UPDATE_URL environment variable when it is set, else this machine.
    /// </summary>
    public static class BackendConstants
    {
        private const string DefaultUpdateUrl = "http://localhost/";

        private static string UpdateUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("TALNENIA_UPDATE_URL");
                if (string.IsNullOrEmpty(url))
                {
                    url = DefaultUpdateUrl;
                }
                return url.EndsWith("/") ? url : url + "/";
            }
        }

        public static string AVDefsURL { get { return UpdateUrl + "avdefs/ssdefs.ini"; } }
        public static string AVEngineURL { get { return UpdateUrl + "avengine/"; } }
        public static string TUDsIniURL { get { return UpdateUrl + "tuds/tuds.ini"; } }
        public static string TUD_Upload_URL { get { return UpdateUrl + "tuds/upload"; } }
        public static string DS_LinuxISO_URL { get { return UpdateUrl + "drivescrubber/DSLinux.iso"; } }
    }
}
