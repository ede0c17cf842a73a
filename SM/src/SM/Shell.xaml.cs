using System;
using System.Windows;
using Microsoft.Practices.Prism.Events;
using talnenia.Infrastructure;

namespace SM
{
    /// <summary>
    /// The main window: it holds the ClassicRegion host. Closing it publishes AppCloseEvent, which
    /// stops the messaging server's foreground thread, the LiveBoost timer and running tools, so
    /// that the process can end.
    /// </summary>
    public partial class Shell : Window
    {
        private readonly IEventAggregator m_EventAggregator;

        public Shell(IEventAggregator eventAggregator)
        {
            m_EventAggregator = eventAggregator;
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            m_EventAggregator.GetEvent<AppCloseEvent>().Publish("AppClose");
            base.OnClosed(e);
        }
    }
}
