namespace talnenia.Common
{
    /// <summary>
    /// Messages the updater sends to the main program over the named pipe, and shared names.
    /// </summary>
    public static class CommonConstants
    {
        /// <summary>
        /// Name of the pipe the main program's MessagingServer listens on. Each message is one
        /// connection: the client writes the UTF-8 text and closes.
        /// </summary>
        public const string PipeName = "talneniaSMMessagingPipe";

        public const string AVDefsMessage = "AVDefsMessage";
        public const string AVDefsFailedMessage = "AVDefsFailedMessage";
        public const string AVInstalled = "AVInstalled";
        public const string AVInstallFailed = "AVInstallFailed";
        public const string AVDisplaySS = "AVDisplaySS";
        public const string AVDisplaySSScan = "AVDisplaySSScan";
        public const string AVDisplaySSSettings = "AVDisplaySSSettings";

        /// <summary>
        /// Uninstall key of System Shield, the one the installer helper removes for the UI engine.
        /// </summary>
        public const string SystemShieldGuid = "{1E5E7177-5156-4541-B8D5-B0C7E9064329}";

        public const string Governor64ProcessName = "talneniaGovernor64";
        public const string Governor32ProcessName = "talneniaGovernor";
    }
}
