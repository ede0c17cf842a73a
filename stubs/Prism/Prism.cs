// Stand-in for Prism 4 (Microsoft.Practices.Prism, Microsoft.Practices.Prism.MefExtensions), which no
// registry serves: only the members that the parts call, written from their callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.codeplex.com/prism", "Microsoft.Practices.Prism.Regions")]

namespace Microsoft.Practices.Prism
{
    internal static class Namespace { }
}

namespace Microsoft.Practices.Prism.ViewModel
{
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A non-member or null expression is ignored silently here, unlike Prism 4, which throws
        /// ArgumentException or ArgumentNullException.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var member = propertyExpression.Body as MemberExpression;
            var handler = PropertyChanged;
            if (member != null && handler != null)
                handler(this, new PropertyChangedEventArgs(member.Member.Name));
        }
    }
}

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action executeMethod;
        public DelegateCommand(Action executeMethod) { this.executeMethod = executeMethod; }
        /// <summary>
        /// This stub takes no canExecute delegate, keeps no CanExecuteChanged handlers and always
        /// reports true, unlike Prism's DelegateCommand.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) { return true; }
        public void Execute(object parameter) { executeMethod(); }
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;
        public DelegateCommand(Action<T> executeMethod) { this.executeMethod = executeMethod; }
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) { return true; }
        public void Execute(object parameter)
        {
            executeMethod(parameter == null ? default(T) : (T)parameter);
        }
    }
}

namespace Microsoft.Practices.Prism.Events
{
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }

    public abstract class EventBase { }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (events)
            {
                EventBase existing;
                if (!events.TryGetValue(typeof(TEvent), out existing))
                    events[typeof(TEvent)] = existing = new TEvent();
                return (TEvent)existing;
            }
        }
    }

    /// <summary>Handlers run on the publishing thread; subscribers are held weakly, as in Prism 4.</summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<KeyValuePair<WeakReference, System.Reflection.MethodInfo>> subscribers =
            new List<KeyValuePair<WeakReference, System.Reflection.MethodInfo>>();
        private readonly List<Action<TPayload>> staticSubscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            lock (subscribers)
            {
                // This stub returns no subscription token and has no Unsubscribe, thread option,
                // filter or strong-reference option, all of which Prism 4 offers.
                if (action.Target == null)
                    staticSubscribers.Add(action);
                else
                    subscribers.Add(new KeyValuePair<WeakReference, System.Reflection.MethodInfo>(new WeakReference(action.Target), action.Method));
            }
        }

        public virtual void Publish(TPayload payload)
        {
            var live = new List<Action<TPayload>>();
            lock (subscribers)
            {
                subscribers.RemoveAll(s => !s.Key.IsAlive);
                foreach (var s in subscribers)
                {
                    object target = s.Key.Target;
                    if (target != null)
                        live.Add((Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, s.Value));
                }
                live.AddRange(staticSubscribers);
            }
            foreach (var action in live)
                action(payload);
        }
    }
}

namespace Microsoft.Practices.Prism.Logging
{
    public enum Category { Debug, Exception, Info, Warn }

    public enum Priority { None, High, Medium, Low }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute
    {
        public ModuleExportAttribute(Type moduleType) : base(typeof(Microsoft.Practices.Prism.Modularity.IModule))
        {
            ModuleType = moduleType;
        }

        public Type ModuleType { get; private set; }
    }
}

namespace Microsoft.Practices.Prism.Regions
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ViewSortHintAttribute : Attribute
    {
        public ViewSortHintAttribute(string hint) { Hint = hint; }
        public string Hint { get; private set; }
    }

    /// <summary>The region host's name, set in XAML; the start fills each named host when it is set.</summary>
    public static class RegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static event Action<DependencyObject, string> RegionNameSet;

        public static void SetRegionName(DependencyObject element, string value) { element.SetValue(RegionNameProperty, value); }

        public static string GetRegionName(DependencyObject element) { return (string)element.GetValue(RegionNameProperty); }

        /// <summary>
        /// Unlike Prism, setting the name creates no region; it only raises RegionNameSet, which is
        /// not a Prism member.
        /// </summary>
        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var handler = RegionNameSet;
            if (handler != null && e.NewValue != null)
                handler(d, (string)e.NewValue);
        }
    }
}
