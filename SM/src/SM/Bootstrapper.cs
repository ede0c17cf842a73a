using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using SM.SystemMechanic;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;

namespace SM
{
    /// <summary>
    /// Builds the MEF container over the part assemblies, exports the event aggregator and the
    /// logger, sets the service locator, initializes the modules and fills each region host with
    /// the views exported to it as the host appears (ClassicRegion in the shell, WorkspaceRegion in
    /// ClassicUIView, MenuRegion and MainRegion in MainUserControl, and so on).
    /// </summary>
    public class Bootstrapper
    {
        /// <summary>
        /// The view shown first in each region that shows one view at a time.
        /// </summary>
        private static readonly Dictionary<string, string> DefaultViews = new Dictionary<string, string>
        {
            { RegionNames.ClassicRegion, "ClassicUIView" },
            { RegionNames.WorkspaceRegion, "MainUserControl" },
            { RegionNames.MenuRegion, "MenuControl" },
            { RegionNames.MainRegion, "Overview" },
        };

        private readonly IEventAggregator m_EventAggregator = new EventAggregator();
        private readonly Dictionary<string, ContentControl> m_RegionHosts = new Dictionary<string, ContentControl>();
        private CompositionContainer m_Container;

        public void Run(string[] args)
        {
            // The parts: this program (LiveBoost), the infrastructure and the SM.* modules beside it.
            AggregateCatalog catalog = new AggregateCatalog(
                new AssemblyCatalog(typeof(Bootstrapper).Assembly),
                new AssemblyCatalog(typeof(InfrastructureModule).Assembly),
                new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "SM.*.dll"));
            m_Container = new CompositionContainer(catalog, CompositionOptions.DisableSilentRejection);

            CompositionBatch batch = new CompositionBatch();
            batch.AddExportedValue<IEventAggregator>(m_EventAggregator);
            batch.AddExportedValue<ILoggerFacade>(new ControllerLogger());
            m_Container.Compose(batch);

            ServiceLocator.SetLocatorProvider(() => new MefServiceLocator(m_Container));

            foreach (IModule module in m_Container.GetExportedValues<IModule>())
            {
                module.Initialize();
            }

            // The scheduled ActiveCare task starts the program with this switch: the toaster runs
            // on its own and ends the process when it is done.
            if (args.Any(a => a.Equals(TaskSchedulerConstants.ActiveCareActionExecArgs, StringComparison.OrdinalIgnoreCase)))
            {
                m_Container.GetExportedValue<MainUserControlViewModel>();
                m_EventAggregator.GetEvent<ActiveCareSchedulerEvent>().Publish(0);
                return;
            }

            // The scheduled tasks follow the licence: the updater's always, the toaster's with
            // ActiveCare, the paid ones (ActiveCare, TUDs, and with System Shield the definitions and
            // its tray) only for a paid product whose service is in force; otherwise they are removed.
            TaskScheduleUtils.VerifyScheduledTasks(EntitlementController.IsSystemShield,
                !EntitlementController.IsFreeProduct && !EntitlementController.IsServiceExpired, EntitlementController.ActiveCare);

            AppContext.Initialize(m_Container, m_RegionHosts);
            RegionManager.RegionNameSet += OnRegionNameSet;

            Shell shell = new Shell(m_EventAggregator);
            Application.Current.MainWindow = shell;
            shell.Show();

            // Once every region is filled, the dashboard is told that it is shown.
            shell.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                AppContext.DisplayView(DefaultViews[RegionNames.MainRegion], Controller.NavigationCallback, true);
                m_EventAggregator.GetEvent<OverviewSelectedEvent>().Publish(0);
            }));
        }

        /// <summary>
        /// Called while a view's XAML sets RegionManager.RegionName on a host. The host is filled
        /// once that view is built, not from inside its composition.
        /// </summary>
        private void OnRegionNameSet(DependencyObject host, string regionName)
        {
            ContentControl contentHost = host as ContentControl;
            if (contentHost != null)
            {
                m_RegionHosts[regionName] = contentHost;
            }
            host.Dispatcher.BeginInvoke(new Action(() => FillRegion(host, regionName)));
        }

        /// <summary>
        /// Creates every view exported to the region, so that their view models exist and listen
        /// before any screen publishes to them. The host takes the region's default view, or its
        /// only one. A view that cannot compose is logged and left out.
        /// </summary>
        private void FillRegion(DependencyObject host, string regionName)
        {
            List<object> views = new List<object>();
            foreach (Lazy<object, IViewRegionRegistration> export in m_Container.GetExports<object, IViewRegionRegistration>())
            {
                if (export.Metadata.RegionName != regionName)
                {
                    continue;
                }
                try
                {
                    views.Add(export.Value);
                }
                catch (Exception ex)
                {
                    Controller.Log("Bootstrapper: a view of " + regionName + " cannot be composed", ex, Category.Exception, Priority.High);
                }
            }

            string defaultView;
            try
            {
                if (DefaultViews.TryGetValue(regionName, out defaultView))
                {
                    ((ContentControl)host).Content = m_Container.GetExportedValue<object>(defaultView);
                }
                else if (views.Count > 0)
                {
                    ((ContentControl)host).Content = views[0];
                }
            }
            catch (Exception ex)
            {
                Controller.Log("Bootstrapper: the default view of " + regionName + " cannot be shown", ex, Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// The Prism logger, written through the back end's log.
        /// </summary>
        private class ControllerLogger : ILoggerFacade
        {
            public void Log(string message, Category category, Priority priority)
            {
                Controller.Log(message, category, priority);
            }
        }

        /// <summary>
        /// CommonServiceLocator over the MEF container.
        /// </summary>
        private class MefServiceLocator : ServiceLocatorImplBase
        {
            private readonly CompositionContainer m_Container;

            public MefServiceLocator(CompositionContainer container)
            {
                m_Container = container;
            }

            protected override object DoGetInstance(Type serviceType, string key)
            {
                return m_Container.GetExports(serviceType, null, key).First().Value;
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                return m_Container.GetExports(serviceType, null, null).Select(e => e.Value);
            }
        }
    }
}
