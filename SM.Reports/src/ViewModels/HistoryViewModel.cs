using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;

using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.ViewModel;

using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Infrastructure;

namespace SM.Reports.ViewModels
{
    /// <summary>
    /// ViewModel of the history tab: the actions recorded in the settings store's history, newest
    /// first, read again each time the history is selected.
    /// </summary>
    [Export(typeof(HistoryViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class HistoryViewModel : NotificationObject
    {
        [ImportingConstructor]
        public HistoryViewModel(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<HistorySelectedEvent>().Subscribe(OnViewLoadedEvent);
        }

        void OnViewLoadedEvent(int toolId)
        {
            try
            {
                History = new ObservableCollection<HistoryItem>(UserDBController.Instance.SelectHistory()
                    .Select(row => new HistoryItem { Action = row.Description, Type = row.HistoryType, Date = Utils.ConvertToDate(row.Ticks) })
                    .OrderByDescending(item => item.Date));
            }
            catch (Exception e) { talnenia.Controller.Controller.Log(Utils.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true); }
        }

        private ObservableCollection<HistoryItem> history = new ObservableCollection<HistoryItem>();
        public ObservableCollection<HistoryItem> History
        {
            get { return this.history; }
            set
            {
                this.history = value;
                this.RaisePropertyChanged(() => this.History);
            }
        }
    }

    /// <summary>
    /// One history row: what was done, the kind of run, and when.
    /// </summary>
    public class HistoryItem
    {
        public string Action { get; set; }
        public string Type { get; set; }
        public DateTime Date { get; set; }
    }
}
