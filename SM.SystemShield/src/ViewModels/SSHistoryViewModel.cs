/*
 * Reads the history rows once at construction, keeps only System Shield's, newest first, and turns
 * them into display items under the chosen filter. Setting FilterIndex rebuilds HistoryItems from
 * the stored rows, and that setter also raises NoInfectionsFound, so the empty-list message
 * follows each filter change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Resources.Resources;

namespace SM.SystemShield.ViewModels
{
    /// <summary>
    /// The System Shield history: the rows real-time protection and the quarantine wrote with
    /// InsertHistory. NonShared like its view, so each visit reads the rows afresh.
    /// </summary>
    [Export(typeof(SSHistoryViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SSHistoryViewModel : NotificationObject
    {
        private readonly List<HistoryRow> m_Rows;
        private List<SSHistoryItem> historyItems;
        private int filterIndex;

        public SSHistoryViewModel()
        {
            ExitButtonCommand = new DelegateCommand(() => AppContext.ShowMainControl());
            // Ticks goes through Convert.ToInt64, so rows are ordered by numeric time, newest
            // first; a value that does not convert throws here and the view model is not built.
            m_Rows = UserDBController.Instance.SelectHistory()
                .Where(r => r.ToolId == ControllerConstants.SystemShieldToolId)
                .OrderByDescending(r => Convert.ToInt64(r.Ticks))
                .ToList();
            // Setting the property rather than the field builds the first HistoryItems list, with
            // every row.
            FilterIndex = 0;
        }

        public ICommand ExitButtonCommand { get; set; }

        /// <summary>
        /// 0 shows every row, 1 real-time protection only, 2 quarantine actions only.
        /// </summary>
        public int FilterIndex
        {
            get { return filterIndex; }
            set
            {
                filterIndex = value;
                RaisePropertyChanged(() => FilterIndex);
                // Any index other than 1 or 2 leaves type null, so the filter passes every row; 1
                // and 2 compare HistoryType with the localized resource text.
                string type = value == 1 ? Resources.SS_RealTimeProtection : value == 2 ? Resources.SS_Action_ProcessQuarantine : null;
                // Action shows the description with the count in brackets, e.g. "Removed (3)";
                // Date formats the stored ticks with the current culture's default format.
                HistoryItems = m_Rows.Where(r => type == null || r.HistoryType == type)
                    .Select(r => new SSHistoryItem
                    {
                        Name = r.HistoryType,
                        Action = r.Description + " (" + r.Count + ")",
                        Date = new DateTime(Convert.ToInt64(r.Ticks)).ToString()
                    }).ToList();
            }
        }

        public List<SSHistoryItem> HistoryItems
        {
            get { return historyItems; }
            set
            {
                historyItems = value;
                RaisePropertyChanged(() => HistoryItems);
                // NoInfectionsFound is computed from the list, so it has to be raised here each
                // time the list is replaced.
                RaisePropertyChanged(() => NoInfectionsFound);
            }
        }

        public bool NoInfectionsFound
        {
            get { return historyItems == null || historyItems.Count == 0; }
        }

        /// <summary>
        /// One line of the list: what happened, what was done, and when.
        /// </summary>
        public class SSHistoryItem
        {
            public string Name { get; set; }
            public string Action { get; set; }
            public string Date { get; set; }
        }
    }
}
