// Stand-in addition for the Reports history (SM.Reports): the history rows InsertHistory stored,
// read back from the settings store's file.
using System.Linq;

namespace talnenia.Controller.SQLite
{
    public partial class UserDBController
    {
        public HistoryRow[] SelectHistory()
        {
            lock (s_Lock)
            {
                Refresh();
                return m_Store.History.ToArray();
            }
        }
    }
}
