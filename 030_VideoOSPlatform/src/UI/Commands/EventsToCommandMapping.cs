/*
 * Lets XAML map events of an element to an ICommand through attached properties: Events holds a
 * comma-separated list of event names, Command is the command to run, and CommandParameter and
 * CommandParameter2 are passed along. A manager per element builds one proxy per named event. Each
 * proxy subscribes by reflection to a public CLR event or to an attached event and, when that
 * event fires, executes the command with an EventsToCommandMappingArgs. Managers are created on
 * Initialized, on Loaded, or when Events changes on a loaded element, and are disposed and
 * forgotten on Unloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace VideoOS.Platform.UI.Commands
{
    internal static class EventsToCommandMapping
    {
        /// <summary>
        /// Holds one manager per element, keyed by the element reference. Entries are removed only
        /// in ElementOnUnloaded.
        /// </summary>
        private static readonly Dictionary<DependencyObject, EventToCommandProxyManager> EventProxyManagers = new Dictionary<DependencyObject, EventToCommandProxyManager>();

        #region Events

        /// <summary>
        /// Only this property has a change callback. A null or blank value leaves the element's
        /// manager with no proxies.
        /// </summary>
        internal static readonly DependencyProperty EventsProperty = DependencyProperty.RegisterAttached(
            "Events",
            typeof(string),
            typeof(EventsToCommandMapping),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, EventsChangedCallback));
        /// <summary>
        /// Handlers are re-subscribed on every change; an existing proxy manager is updated, and a new
        /// one is created only when the element is already loaded, otherwise Loaded or Initialized builds it later.
        /// </summary>
        private static void EventsChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bool isLoaded;
            switch (d)
            {
                case FrameworkElement element:
                    HookupEventHandlers(element);
                    isLoaded = element.IsLoaded;
                    break;
                case FrameworkContentElement element:
                    HookupEventHandlers(element);
                    isLoaded = element.IsLoaded;
                    break;
                // Only these two element types are wired; any other DependencyObject throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(d), d, $"Must be either a {nameof(FrameworkElement)} or a {nameof(FrameworkContentElement)}.");
            }
            var hasManager = EventProxyManagers.TryGetValue(d, out var eventProxyManager);
            if (isLoaded || hasManager)
            {
                if (!hasManager)
                {
                    eventProxyManager = new EventToCommandProxyManager(d);
                    EventProxyManagers.Add(d, eventProxyManager);
                }

                // Update disposes the old proxies first, so the new list fully replaces the
                // previous one.
                eventProxyManager.Update(e.NewValue as string);
            }
        }

        private static void HookupEventHandlers(FrameworkElement element)
        {
            // Removing before adding keeps repeated Events changes from stacking duplicate
            // handlers; removing a handler that was never added does nothing.
            element.Loaded -= ElementOnLoaded;
            element.Unloaded -= ElementOnUnloaded;
            element.Initialized -= ElementOnInitialized;

            element.Loaded += ElementOnLoaded;
            element.Unloaded += ElementOnUnloaded;
            element.Initialized += ElementOnInitialized;
        }

        private static void HookupEventHandlers(FrameworkContentElement element)
        {
            // Same wiring as the FrameworkElement overload, because the two types share no base
            // type that declares these events.
            element.Loaded -= ElementOnLoaded;
            element.Unloaded -= ElementOnUnloaded;
            element.Initialized -= ElementOnInitialized;

            element.Loaded += ElementOnLoaded;
            element.Unloaded += ElementOnUnloaded;
            element.Initialized += ElementOnInitialized;
        }

        private static void ElementOnLoaded(object sender, RoutedEventArgs e)
        {
            var element = (DependencyObject)sender;

            // If Initialized already built the manager, any Loaded proxy was subscribed before
            // this raise and runs by itself, so returning here avoids calling the command twice.
            if (EventProxyManagers.ContainsKey(element)) 
                return;

            var eventProxyManager = new EventToCommandProxyManager(element);
            EventProxyManagers.Add(element, eventProxyManager);

            // A Loaded proxy created here subscribes while Loaded is already being raised, so
            // InvokeLoaded passes this raise to the command directly.
            eventProxyManager.Update(GetEvents(element));
            eventProxyManager.InvokeLoaded(e);
        }

        private static void ElementOnUnloaded(object sender, RoutedEventArgs e)
        {
            var element = (DependencyObject)sender;
            // The Unloaded command runs before Dispose removes the subscriptions. The element's
            // own handlers stay hooked, so a later Loaded builds a fresh manager.
            if (EventProxyManagers.TryGetValue(element, out var eventProxyManager))
            {
                eventProxyManager.InvokeUnloaded(e);
                eventProxyManager.Dispose();
                EventProxyManagers.Remove(element);
            }
        }

        private static void ElementOnInitialized(object sender, EventArgs e)
        {
            var element = (DependencyObject)sender;
            // Whichever of Initialized and Loaded arrives first creates the manager; the other one
            // returns here.
            if (EventProxyManagers.ContainsKey(element))
                return;

            var eventProxyManager = new EventToCommandProxyManager(element);
            EventProxyManagers.Add(element, eventProxyManager);

            // As with Loaded, a proxy subscribing now misses the current raise, so
            // InvokeInitialized forwards it.
            eventProxyManager.Update(GetEvents(element));
            eventProxyManager.InvokeInitialized(e);
        }

        internal static void SetEvents(DependencyObject element, string value)
        {
            element.SetValue(EventsProperty, value);
        }

        internal static string GetEvents(DependencyObject element)
        {
            return (string)element.GetValue(EventsProperty);
        }

        #endregion

        #region Command

        /// <summary>
        /// Command and both parameters have no change callback, because ExecuteCommands reads them
        /// from the element each time an event fires, so changes take effect at once.
        /// </summary>
        internal static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached(
            "Command",
            typeof(ICommand),
            typeof(EventsToCommandMapping),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender)
        );

        internal static void SetCommand(DependencyObject element, ICommand value)
        {
            element.SetValue(CommandProperty, value);
        }

        internal static ICommand GetCommand(DependencyObject element)
        {
            return (ICommand)element.GetValue(CommandProperty);
        }

        #endregion

        #region CommandParameter

        internal static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached(
            "CommandParameter",
            typeof(object),
            typeof(EventsToCommandMapping),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender)
        );

        internal static void SetCommandParameter(DependencyObject element, object value)
        {
            element.SetValue(CommandParameterProperty, value);
        }

        internal static object GetCommandParameter(DependencyObject element)
        {
            return element.GetValue(CommandParameterProperty);
        }

        #endregion


        #region CommandParameter2

        internal static readonly DependencyProperty CommandParameter2Property = DependencyProperty.RegisterAttached(
            "CommandParameter2",
            typeof(object),
            typeof(EventsToCommandMapping),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender)
        );

        internal static void SetCommandParameter2(DependencyObject element, object value)
        {
            element.SetValue(CommandParameter2Property, value);
        }

        internal static object GetCommandParameter2(DependencyObject element)
        {
            return element.GetValue(CommandParameter2Property);
        }

        #endregion

        /// <summary>
        /// Owns the proxies for one element. After Dispose, Update and Dispose do nothing and the
        /// element reference is dropped.
        /// </summary>
        private class EventToCommandProxyManager : IDisposable
        {
            private readonly List<EventToCommandProxy> _proxies = new List<EventToCommandProxy>();
            private DependencyObject _element;
            private bool _disposed;

            public EventToCommandProxyManager(DependencyObject element)
            {
                _element = element;
            }

            public void Update(string eventNamesString)
            {
                if (_disposed)
                    return;

                // Old proxies are disposed before clearing, so their event subscriptions are
                // removed and not left in place.
                _proxies.ForEach(p => p.Dispose());
                _proxies.Clear();

                if (!string.IsNullOrWhiteSpace(eventNamesString))
                {
                    // Names are split on commas and trimmed, so "Loaded, MouseDown" yields proxies
                    // named "Loaded" and "MouseDown". Every entry gets a proxy even when no event
                    // resolves for it.
                    var eventNames = eventNamesString.Split(',');
                    foreach (var eventName in eventNames)
                    {
                        _proxies.Add(new EventToCommandProxy(_element, eventName.Trim()));
                    }
                }
            }

            public void InvokeLoaded(RoutedEventArgs loadedEventArgs)
            {
                // The match is exact and case-sensitive on the trimmed name, and only the first
                // proxy with that name runs; the same holds for Unloaded and Initialized.
                _proxies.FirstOrDefault(p => p.EventName == "Loaded")?.Execute(loadedEventArgs);
            }

            public void InvokeUnloaded(RoutedEventArgs unloadedEventArgs)
            {
                _proxies.FirstOrDefault(p => p.EventName == "Unloaded")?.Execute(unloadedEventArgs);
            }

            public void InvokeInitialized(EventArgs loadedEventArgs)
            {
                _proxies.FirstOrDefault(p => p.EventName == "Initialized")?.Execute(loadedEventArgs);
            }
            
            public void Dispose()
            {
                if (_disposed)
                    return;

                _disposed = true;
                _proxies.ForEach(p => p.Dispose());
                _proxies.Clear();
                _element = null;
            }
        }

        /// <summary>
        /// Turns each raise of one named event into a command call. If the name resolves to neither
        /// a public instance event nor an attached event, the proxy subscribes to nothing and only
        /// Execute reaches the command.
        /// </summary>
        private class EventToCommandProxy : IDisposable
        {
            private DependencyObject _element;
            private readonly EventInfo _eventInfo;
            private readonly Delegate _eventHandler;
            private bool _disposed;
            private readonly RoutedEventHandler _attachedEventHandler;
            private readonly MethodInfo _removeAttachedEventHandlerInfo;

            public string EventName { get; }

            public EventToCommandProxy(DependencyObject element, string eventName)
            {
                _element = element;
                EventName = eventName;

                // The event is looked up on the element's runtime type, so public events declared
                // by derived controls are found as well.
                _eventInfo = _element.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance);
                if (_eventInfo != null)
                {
                    var eventArgsType = GetEventArgsType(_eventInfo);

                    // OnEvent is closed over the event's argument type so that its (object, T)
                    // signature matches the handler delegate; a handler taking
                    // MouseButtonEventArgs binds OnEvent<MouseButtonEventArgs>.
                    var onEventMethodInfo = GetType().GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic)
                        .MakeGenericMethod(eventArgsType);

                    _eventHandler = Delegate.CreateDelegate(_eventInfo.EventHandlerType, this, onEventMethodInfo);
                    _eventInfo.AddEventHandler(_element, _eventHandler);
                }
                else
                {
                    // A name without a matching public event is tried as an attached event written
                    // as TypeName.EventName.
                    if (TryResolveAttachedEventMethodInfos(
                        eventName, out var attachedEventAddHandlerInfo, out _removeAttachedEventHandlerInfo))
                    {
                        _attachedEventHandler = OnAttachedEvent;
                        // The add method is called as a static method with the element and the
                        // handler, so it must accept those two arguments; the remove method is
                        // called the same way in Dispose.
                        attachedEventAddHandlerInfo.Invoke(null, new object[] { _element, _attachedEventHandler });
                    }
                }
            }

            /// <summary>
            /// Splits the name at the last dot: "A.B.Helper.Changed" looks for static
            /// AddChangedHandler and RemoveChangedHandler on type "A.B.Helper", trying non-public
            /// before public. Both methods must exist for the lookup to succeed.
            /// </summary>
            private bool TryResolveAttachedEventMethodInfos(
                string eventName,
                out MethodInfo attachedEventAddHandlerInfo,
                out MethodInfo attachedEventRemoveHandlerInfo)
            {
                attachedEventAddHandlerInfo = null;
                attachedEventRemoveHandlerInfo = null;

                var index = eventName.LastIndexOf('.');
                // A name with no dot, or one starting with a dot, cannot carry a type name and is
                // rejected.
                if (index <= 0)
                {
                    return false;
                }

                var classNameString = eventName.Substring(0, index);
                var eventNameString = eventName.Substring(index + 1);

                // The type is looked up by full name only in the assembly that contains this
                // class, so types from other assemblies are not found.
                var type = GetType().Assembly.GetType(classNameString);
                if (type == null)
                {
                    return false;
                }
                var addHandlerNameString = $"Add{eventNameString}{"Handler"}";
                var removeHandlerNameString = $"Remove{eventNameString}{"Handler"}";
                attachedEventAddHandlerInfo =
                    type.GetMethod(addHandlerNameString, BindingFlags.Static | BindingFlags.NonPublic)
                    ?? type.GetMethod(addHandlerNameString, BindingFlags.Static | BindingFlags.Public);

                attachedEventRemoveHandlerInfo =
                    type.GetMethod(removeHandlerNameString, BindingFlags.Static | BindingFlags.NonPublic)
                    ?? type.GetMethod(removeHandlerNameString, BindingFlags.Static | BindingFlags.Public);

                return attachedEventAddHandlerInfo != null && attachedEventRemoveHandlerInfo != null;
            }

            /// <summary>
            /// Generic target for public events; the type argument only lets the delegate bind, and
            /// the args are passed on as object.
            /// </summary>
            private void OnEvent<EventArgsType>(object sender, EventArgsType eventArgs)
            {
                ExecuteCommands(sender, eventArgs);
            }
            
            private void OnAttachedEvent(object sender, RoutedEventArgs eventArgs)
            {
                ExecuteCommands(sender, eventArgs);
            }
            
            private void ExecuteCommands(object sender, object originalEventArgs)
            {
                // Once disposed, any further call, including one through Execute, does nothing.
                if (_disposed)
                    return;

                // Command and parameters are read from the element at fire time. A sender that is
                // not a DependencyObject becomes null in the args, and a null Command means
                // nothing runs.
                var commandParameter = GetCommandParameter(_element);
                var commandParameter2 = GetCommandParameter2(_element);
                var eventsToCommandMappingArgs = new EventsToCommandMappingArgs(EventName, sender as DependencyObject, originalEventArgs, commandParameter, commandParameter2);
                GetCommand(_element)?.Execute(eventsToCommandMappingArgs);
            }

            private static Type GetEventArgsType(EventInfo eventType)
            {
                // Reads the second parameter of the handler delegate's Invoke, so it expects the
                // usual (sender, args) shape.
                var method = eventType.EventHandlerType.GetMethod("Invoke");
                var parameters = method?.GetParameters();
                return parameters?[1].ParameterType;
            }

            /// <summary>
            /// Used by the manager to forward Loaded, Unloaded and Initialized, with the element
            /// itself as the sender.
            /// </summary>
            public void Execute(object originalEventArgs)
            {
                ExecuteCommands(_element, originalEventArgs);
            }
           
            /// <summary>
            /// Removes whichever subscription the constructor made and drops the element reference;
            /// later calls return at once.
            /// </summary>
            public void Dispose()
            {
                if (_disposed)
                    return;

                _disposed = true;

                if (_eventHandler != null)
                {
                    _eventInfo.RemoveEventHandler(_element, _eventHandler);
                }
                if (_attachedEventHandler != null)
                {
                    _removeAttachedEventHandlerInfo.Invoke(null, new object[] { _element, _attachedEventHandler });
                }
                _element = null;
            }
        }
    }

    /// <summary>
    /// Payload handed to the command: the event name as written in Events, the sender, the original
    /// event args, and both parameters as read when the event fired.
    /// </summary>
    internal class EventsToCommandMappingArgs : EventArgs
    {
        public string EventName { get; }
        public DependencyObject Sender { get; }
        public object OriginalEventArgs { get; }
        public object CommandParameter { get; }
        public object CommandParameter2 { get; }
        public EventsToCommandMappingArgs(string eventName, DependencyObject sender, object originalEventArgs, object commandParameter, object commandParameter2)
        {
            EventName = eventName;
            Sender = sender;
            OriginalEventArgs = originalEventArgs;
            CommandParameter = commandParameter;
            CommandParameter2 = commandParameter2;
        }
    }

}
