using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Controls;

namespace SM
{
    public static partial class AppContext
    {
        /// <summary>
        /// For the start: views are the container's exports of the names given, regions are the
        /// hosts the start keeps by region name (filled as the views that hold them load). Runs
        /// on the UI thread whoever calls; a view moved to another host leaves the old one first.
        /// </summary>
        public static void Initialize(CompositionContainer container, IDictionary<string, ContentControl> regionHosts)
        {
            InitializeNavigation(
                name => container.GetExportedValue<object>(name),
                (regionName, view) =>
                {
                    ContentControl host = regionHosts[regionName];
                    ContentControl oldHost = LogicalTreeHelper.GetParent(view as DependencyObject) as ContentControl;
                    if (oldHost != null && oldHost != host)
                    {
                        oldHost.Content = null;
                    }
                    host.Content = view;
                },
                action => Application.Current.Dispatcher.Invoke(action));
        }
    }
}
