using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Events;
using talnenia.Infrastructure;
using CommonServiceLocator;
using System.Windows;

namespace SM.SystemMechanic
{
    /// <summary>
    /// Sets up the toaster window and keeps it in step with the show and hide events.
    /// </summary>
    public interface IWindowFactory
    {
        void ShowActiveCareWindow(IEventAggregator eventAggregator);
    }

    /// <summary>
    /// Shared creation policy gives one instance per container. A second call to
    /// ShowActiveCareWindow on it subscribes the handlers again and creates a second window.
    /// </summary>
    [Export(typeof(WindowFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WindowFactory : IWindowFactory
    {
        private ActiveCareToaster activeCare;
        private IEventAggregator m_EventAggregator;

        /// <summary>
        /// Subscribes before the window exists. An event published on another thread between the
        /// subscriptions and the assignment below would find activeCare null.
        /// </summary>
        public void ShowActiveCareWindow(IEventAggregator eventAggregator)
        {
            m_EventAggregator = eventAggregator;
            m_EventAggregator.GetEvent<ActiveCareShowEvent>().Subscribe(OnShowEvent);
            m_EventAggregator.GetEvent<ActiveCareHideEvent>().Subscribe(OnHideEvent);

            // The window is created on the calling thread, which then owns its Dispatcher. That
            // thread needs a running dispatcher loop for the Invoke calls in the handlers to
            // complete.
            activeCare = new ActiveCareToaster()
            {
                DataContext = ServiceLocator.Current.GetInstance<ActiveCareToasterViewModel>()
            };
            //hide the toaster by puting it off the visible area of the screen
            activeCare.Left = -4000;
            // Show is called at -4000,-4000 so the window is created and loaded without being
            // visible. Later show events move it and make it visible.
            activeCare.Top = -4000;
            activeCare.Show();
        }

        /// <summary>
        /// The id argument is ignored. Every show event moves the same window.
        /// </summary>
        private void OnShowEvent(int id)
        {
            // Dispatcher.Invoke marshals onto the window's thread and blocks the publisher until
            // the move finishes. Event publishers may run on other threads.
            activeCare.Dispatcher.Invoke(new Action(() =>
                {
                    //show the toaster on the bottom right of the screen
                    Rect workSize = SystemParameters.WorkArea;
                    // Uses the work area, which excludes the taskbar, so the toaster sits just
                    // above it. Example: a work area right edge of 1920 and a Width of 300 give
                    // Left = 1620.
                    activeCare.Left = workSize.Right - activeCare.Width;//Gets the X coordinate of the right edge of this System.Windows.Rect structure.
                    double activeCareToasterHeight = activeCare.Height;
                    // A Height under 100, including NaN, which always compares false and so is not
                    // replaced, is treated as not yet laid out. A fixed 375 is used in its place.
                    if (activeCareToasterHeight < 100)
                    {
                        activeCareToasterHeight = 375;
                    }
                    // Example: a work area bottom of 1040 and a fallback height of 375 give Top =
                    // 665.
                    activeCare.Top = workSize.Bottom - activeCareToasterHeight;//Gets the Y coordinate of the lower edge of this System.Windows.Rect structure.
                    activeCare.Show();
                }));
        }

        /// <summary>
        /// The id argument is ignored, as in OnShowEvent.
        /// </summary>
        private void OnHideEvent(int id)
        {
            activeCare.Dispatcher.Invoke(new Action(() =>
                {
                    //hide the toaster by puting it off the visible area of the screen
                    activeCare.Left = -4000;
                    activeCare.Top = -4000;
                    // Hide only changes visibility, so the window object stays alive. OnShowEvent
                    // makes it visible again.
                    activeCare.Hide();
                }));
        }
    }
}
