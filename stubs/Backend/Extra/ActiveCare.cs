// Stand-in additions for the ActiveCare page (SM.ActiveCare): the setting keys of its five
// automated tasks, kept in the user settings table like the other ActiveCare settings.
namespace talnenia.Controller
{
    public static partial class UserDataTableColumns
    {
        public const string ACPCCleanupRegistry = "ACPCCleanupRegistry";
        public const string ACPCCleanupInternet = "ACPCCleanupInternet";
        public const string ACPCCleanupWindows = "ACPCCleanupWindows";
        public const string ACOptimizeSystemDrive = "ACOptimizeSystemDrive";
        public const string ACOptimizeStartup = "ACOptimizeStartup";
    }
}
