/*
 * A view shared through MEF composition for the main region, which on construction shows hint
 * content in an embedded browser when hints are supported and enabled in the user settings, and
 * otherwise collapses the hints area. Its view model is injected as the DataContext, and selecting
 * the PC status tab runs that view model's status command.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using System.Windows.Media.Animation;
using Microsoft.Practices.Prism.Logging;
using talnenia.SDK;
using talnenia.SDK.Core.Protection;
using talnenia.SDK.Core.Protection.EntitlementDefinitions;
using talnenia.SDK.Core;
using talnenia.Infrastructure;
using talnenia.SDK.Core.Info;
using talnenia.SDK.Common.Events;

namespace SM.Dashboard
{
    #region ProblemsView

    /// <summary>
    /// Interaction logic for ProblemsView.xaml
    /// </summary>
    [ViewExport(RegionName = "MainRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("ProblemsView")]
    public partial class ProblemsView : UserControl
    {
        public ProblemsView()
        {
            InitializeComponent();
            // Runs in the constructor, before MEF sets the imported view model, so hint display
            // relies only on the controller and stored user settings.
            ShowHideHints();
        }

        private void ShowHideHints()
        {
            #region Method Members
            // Starting empty means that a skipped branch or an early exception leaves it empty, so
            // the finally block hides the grid.
            string hints = "";
            try
            {
                
                bool showHintsAndTips = UserDBController.Instance.SelectBoolValue(ControllerTables.UserSettingsTable, UserDataTableColumns.ShowHintsAndTips);
                if (Controller.IsHintsSupported && showHintsAndTips)
                {
                    hints = Utils.GetHintsContent(false);
                    if (!string.IsNullOrEmpty(hints))
                    {
                        ProblemPageHintsAndTipsBrowser.NavigateToString(hints);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown, so a failure while loading hints never
                // stops the view from being built.
                Controller.Log(Utils.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
            finally
            {
                if (string.IsNullOrEmpty(hints))
                {
                    HintsGrid.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            #endregion
        }

        [Import]
        private OverviewViewModel ViewModel
        {
            get
            {
                // The "as" cast yields null whenever the DataContext is not an OverviewViewModel.
                return this.DataContext as OverviewViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Choosing the PC Status tab asks for a fresh status.
        /// </summary>
        private void PCStatusTab_Selected(object sender, RoutedEventArgs e)
        {
            ViewModel.PCStatusCommand.Execute(null);
        }
    }
    #endregion
}
