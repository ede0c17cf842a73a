/*
 * Shared base for NetBooster wizard view models. It holds the current mode, the last tool result
 * and the TCP settings, and runs one tool operation per worker thread. A derived class sets
 * m_OptMode and calls StartToolActionThread. The new thread then runs PerformToolAction, which
 * maps the mode to one call on ToolModel and stores the return value in resultModel. Only a
 * settings read raises ModelChanged, and its handlers run on the worker thread, not the caller's.
 * Failures are logged both when starting and on the worker rather than thrown.
 */
#region

using System;
using System.Dynamic;
using System.Threading;
using Microsoft.Practices.Prism.Events;

#endregion

namespace SM.Tools.Wizards.ViewModels
{
    public partial class NetBoosterViewModelBase : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        #region Fields
        /// <summary>
        /// Raised only from PerformToolAction, after a ReadCurrentSettings call.
        /// </summary>
        public event ChangedEventHandler ModelChanged;

        /// <summary>
        /// Eleven display strings. The first ten come from resources, and the last is a fixed
        /// literal.
        /// </summary>
        protected string[] TcpValues = new string[]
                                           {
                                             talnenia.Resources.Resources.Resources.NB_Default,
                                             talnenia.Resources.Resources.Resources.NB_Enabled,
                                             talnenia.Resources.Resources.Resources.NB_Disabled,
                                             talnenia.Resources.Resources.Resources.NB_Normal,
                                             talnenia.Resources.Resources.Resources.NB_Highlyrestricted,
                                             talnenia.Resources.Resources.Resources.NB_Restricted,
                                             talnenia.Resources.Resources.Resources.NB_Experimental,
                                             talnenia.Resources.Resources.Resources.NB_Automatic,
                                             talnenia.Resources.Resources.Resources.NB_None,
                                             talnenia.Resources.Resources.Resources.NB_Ctcp,
                                             "N/A"
                                           };
        /// <summary>
        /// PerformToolAction maps each member to one ToolModel call.
        /// </summary>
        protected enum OptimizationMode
        {
            ReadCurrentSettings,
            WriteCurrentSettings,
            RestoreWindowsDefault,
            RestoreOriginal,
            Optimize,
            UpdateDNS
        }

        /// <summary>
        /// Passed as the settings object to PerformNetTunerTCPAction in WriteCurrentSettings mode.
        /// </summary>
        protected dynamic tcpSettings;
        /// <summary>
        /// Read by the worker thread when PerformToolAction runs, so it must be set before the
        /// thread starts.
        /// </summary>
        protected OptimizationMode m_OptMode;
        /// <summary>
        /// Replaced by each call that returns, and kept unchanged when the call throws.
        /// </summary>
        protected talnenia.SDKModels.NetBoosterToolResult resultModel;
        protected IEventAggregator m_EventAggregator;

        #endregion

        protected NetBoosterViewModelBase()
        {
            // Created here so tcpSettings is never null before a derived class fills it.
            tcpSettings = new ExpandoObject();
        }

        protected virtual void OnModelChanged(EventArgs e)
        {
            // The null check skips the raise when nothing has subscribed.
            if (ModelChanged != null)
                ModelChanged(this, e);
        }

        /// <summary>
        /// Starts a new instance of the System.Threading.Thread class, specifying a ThreadStart
        ///   delegate.
        /// </summary>
        protected void StartToolActionThread()
        {
            try
            {
                // A new foreground thread is made per call. The method returns once it starts, and
                // the result arrives later in resultModel.
                Thread thread = new Thread(() => this.PerformToolAction());
                thread.Start();
            }
            catch (Exception ex)
            {
                // If the thread cannot be started, no action runs, so no ActionBegin or ActionEnd
                // reaches derived classes.
                talnenia.Controller.Controller.Log(talnenia.Controller.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }


        protected void PerformToolAction()
        {
            talnenia.Controller.Controller.Log(talnenia.Controller.Utils.GetCurrentMethodName() + " Thread start", Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);

            try
            {
                // For example, RestoreWindowsDefault calls PerformRepair with "Default", because
                // the enum's ToString gives its member name.
                switch (m_OptMode)
                {
                    case OptimizationMode.ReadCurrentSettings:
                        // Uses Analyze with the Optimal profile, and it is the only call here
                        // whose final argument is false.
                        resultModel =
                            ToolModel.PerformAction(talnenia.SDKCommon.ActionEnum.Analyze,
                                                    talnenia.Common.ProfileEnum.Optimal.ToString(), false);
                        // Raised only after the read, on this worker thread.
                        OnModelChanged(EventArgs.Empty);
                        break;
                    case OptimizationMode.RestoreOriginal:
                        resultModel = ToolModel.PerformRepair(talnenia.Common.ProfileEnum.Current.ToString(), true);
                        break;
                    case OptimizationMode.RestoreWindowsDefault:
                        resultModel = ToolModel.PerformRepair(talnenia.Common.ProfileEnum.Default.ToString(), true);
                        break;
                    case OptimizationMode.Optimize:
                        resultModel = ToolModel.PerformRepair(talnenia.Common.ProfileEnum.Optimal.ToString(), true);
                        break;
                    case OptimizationMode.WriteCurrentSettings:
                        resultModel = ToolModel.PerformNetTunerTCPAction(talnenia.SDKCommon.ActionEnum.Repair, tcpSettings, true);
                        break;
                    case OptimizationMode.UpdateDNS:
                        resultModel = ToolModel.PerformNetTunerDNSAction(talnenia.SDKCommon.ActionEnum.Repair, true);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Catching here keeps an exception from ending the process, since an unhandled
                // exception on a thread would do so.
                talnenia.Controller.Controller.Log(talnenia.Controller.Utils.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }

            // Logged after both success and failure.
            talnenia.Controller.Controller.Log(talnenia.Controller.Utils.GetCurrentMethodName() + " Thread finish", Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
        }
    }
}
