using talnenia.Controller;
using talnenia.Controller.SQLite;

namespace SM.SystemMechanic
{
    public partial class OptionsViewModel
    {
        /// <summary>
        /// The junk file patterns the product starts with: pattern and description.
        /// </summary>
        static readonly string[,] DefaultJunkFilePatterns =
        {
            { "*.tmp", "Temporary files" },
            { "*.temp", "Temporary files" },
            { "~*.*", "Temporary files" },
            { "*.bak", "Backup files" },
            { "*.old", "Old files" },
            { "*.chk", "Recovered file fragments" },
            { "*.dmp", "Memory dump files" },
        };

        /// <summary>
        /// Replaces the stored junk file patterns with the defaults and reloads the list. Also
        /// called by ReadJunkFilelist when the table is empty.
        /// </summary>
        void Default_Junk_File_PatternsButtonClick()
        {
            try
            {
                UserDBController.Instance.UserData.JunkFilePatternsTable = new NameValueColumns[0];
                for (int i = 0; i < DefaultJunkFilePatterns.GetLength(0); i++)
                {
                    UserDBController.Instance.InsertValue(ControllerTables.JunkFilePatternsTable, DefaultJunkFilePatterns[i, 0], DefaultJunkFilePatterns[i, 1]);
                }
                ReadJunkFilelist();
            }
            catch (System.Exception ex)
            {
                talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), ex);
            }
        }
    }
}
