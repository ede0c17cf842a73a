/*
 * Shows the dashboard overview view, exported as a shared MEF part for the main region. On
 * construction it checks a stored user setting and a hint-support flag, then loads hint HTML into
 * an embedded browser or collapses the hints panel. Its imported view model becomes the
 * DataContext.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.SDK.Models;
using talnenia.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Logging;
using System.Diagnostics.CodeAnalysis;

namespace SM.Dashboard
{
    /// <summary>
    /// Overview.xaml에 대한 상호 작용 논리
    /// </summary>
    [ViewExportAttribute(RegionName = RegionNames.MainRegion)]
    [Export("Overview")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class Overview : UserControl
    {
        public Overview()
        {


            InitializeComponent();

            
            // Must follow InitializeComponent, since it uses the named HintsGrid and browser
            // elements created from the XAML.
            ShowHideHints(); 
        }

        private void ShowHideHints()
        {
            // Starts empty so that the finally block collapses the panel when hints are off,
            // unsupported or empty, or when any step throws.
            string overviewAdContent = string.Empty;
            try
            {
                bool ShowHintsAndTips = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowHintsAndTips);

                if (Controller.IsHintsSupported && ShowHintsAndTips == true)
                {
                    overviewAdContent = Utils.GetHintsContent(false);
                    if (!string.IsNullOrEmpty(overviewAdContent))
                    {
                        ProblemPageHintsAndTipsBrowser.NavigateToString(overviewAdContent);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the view still constructs.
                Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
            finally
            {
                if (string.IsNullOrEmpty(overviewAdContent))
                {
                    HintsGrid.Visibility = Visibility.Collapsed;
                }
            }
        }

        [Import]
        OverviewViewModel ViewModel
        {
            // Yields null when DataContext holds anything other than an OverviewViewModel.
            get { return DataContext as OverviewViewModel; }
            set { DataContext = value; }
        }
    }
}
