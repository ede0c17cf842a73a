using System;
using System.Collections.Generic;
using talnenia.Infrastructure;

namespace SM
{
    /// <summary>
    /// Navigation of the main window. A screen is the view shown full size in WorkspaceRegion and,
    /// when that is MainUserControl, the view shown in its MainRegion. Views are the exports of
    /// the names given. Each change of screen keeps the one before on a back-stack for
    /// ShowPreviousView.
    /// </summary>
    public static partial class AppContext
    {
        private const string MainControl = "MainUserControl";
        private static readonly Stack<KeyValuePair<string, string>> s_History = new Stack<KeyValuePair<string, string>>();
        private static Func<string, object> s_GetView;
        private static Action<string, object> s_ShowView;
        private static Action<Action> s_Run = action => action();
        private static string s_FullView;
        private static string s_MainView;

        /// <summary>
        /// getView gives the exported view of a name; showView puts a view into the region of
        /// that name; run, when given, runs each navigation (on the UI thread), one at a time.
        /// Starts with no screen and an empty back-stack.
        /// </summary>
        public static void InitializeNavigation(Func<string, object> getView, Action<string, object> showView, Action<Action> run = null)
        {
            s_GetView = getView;
            s_ShowView = showView;
            s_Run = run ?? (action => action());
            s_FullView = null;
            s_MainView = null;
            s_History.Clear();
        }

        public static void DisplayView(string viewName)
        {
            DisplayView(viewName, null, true);
        }

        /// <summary>
        /// Shows the view in MainRegion, with MainUserControl brought back full size first when
        /// showMainControl is set; the callback is told the name of the view shown.
        /// </summary>
        public static void DisplayView(string viewName, Action<string> navigationCallback, bool showMainControl)
        {
            bool shown = false;
            s_Run(() => shown = Navigate(showMainControl ? MainControl : s_FullView, viewName, true));
            if (shown && navigationCallback != null)
            {
                navigationCallback(viewName);
            }
        }

        /// <summary>
        /// Shows the view full size, in WorkspaceRegion.
        /// </summary>
        public static void DisplayFullView(string viewName)
        {
            s_Run(() => Navigate(viewName, s_MainView, true));
        }

        public static void ShowMainControl()
        {
            s_Run(() => Navigate(MainControl, s_MainView, true));
        }

        /// <summary>
        /// Goes back to the screen shown before the current one; with none left, to MainUserControl.
        /// </summary>
        public static void ShowPreviousView()
        {
            s_Run(() =>
            {
                while (s_History.Count > 0)
                {
                    KeyValuePair<string, string> previous = s_History.Pop();
                    if (previous.Key != s_FullView || previous.Value != s_MainView)
                    {
                        Navigate(previous.Key, previous.Value, false);
                        return;
                    }
                }
                Navigate(MainControl, s_MainView, false);
            });
        }

        private static bool Navigate(string fullView, string mainView, bool keepHistory)
        {
            KeyValuePair<string, string> before = new KeyValuePair<string, string>(s_FullView, s_MainView);
            bool shown = true;
            try
            {
                if (fullView != s_FullView)
                {
                    s_ShowView(RegionNames.WorkspaceRegion, s_GetView(fullView));
                    s_FullView = fullView;
                }
                if (fullView == MainControl && mainView != null && (mainView != before.Value || fullView != before.Key))
                {
                    s_ShowView(RegionNames.MainRegion, s_GetView(mainView));
                }
                s_MainView = mainView;
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log("AppContext: cannot show " + fullView + " / " + mainView, ex);
                shown = false;
            }
            if (keepHistory && before.Key != null && (before.Key != s_FullView || before.Value != s_MainView))
            {
                s_History.Push(before);
            }
            return shown;
        }
    }
}
