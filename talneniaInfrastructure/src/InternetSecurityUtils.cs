using talnenia.Controller;
using talnenia.Controller.SQLite;

namespace talnenia.Infrastructure
{
    public static class InternetSecurityUtils
    {
        /// <summary>
        /// A yes/no setting of the user settings table; false when it was never stored.
        /// </summary>
        public static bool GetUserSetting(string column)
        {
            return UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, column);
        }
    }
}
