// Stand-in for Microsoft.Xaml.Behaviors: triggers that run actions when an event of the element is
// raised (<b:Interaction.Triggers>, <b:EventTrigger EventName="...">, <b:InvokeCommandAction>; 240's
// settings password boxes). Freezables, so that their bindings take the element's data context.
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Runs its actions each time the element's event named <see cref="EventName"/> is raised.
    /// </summary>
    [ContentProperty(nameof(Actions))]
    public class EventTrigger : Freezable
    {
        private static readonly DependencyProperty ActionsProperty = DependencyProperty.Register(
            "ShadowActions", typeof(FreezableCollection<InvokeCommandAction>), typeof(EventTrigger), new PropertyMetadata(null));

        private DependencyObject _associatedObject;
        private Delegate _handler;

        public EventTrigger()
        {
            SetValue(ActionsProperty, new FreezableCollection<InvokeCommandAction>());
        }

        public string EventName { get; set; }

        public FreezableCollection<InvokeCommandAction> Actions => (FreezableCollection<InvokeCommandAction>)GetValue(ActionsProperty);

        internal void Attach(DependencyObject dependencyObject)
        {
            EventInfo eventInfo = dependencyObject.GetType().GetEvent(EventName)
                ?? throw new ArgumentException("The element has no event named " + EventName, nameof(EventName));
            _associatedObject = dependencyObject;
            _handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this,
                typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            eventInfo.AddEventHandler(dependencyObject, _handler);
        }

        internal void Detach()
        {
            _associatedObject?.GetType().GetEvent(EventName).RemoveEventHandler(_associatedObject, _handler);
            _associatedObject = null;
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (InvokeCommandAction action in Actions)
                action.Invoke();
        }

        protected override Freezable CreateInstanceCore() => new EventTrigger();
    }

    /// <summary>
    /// Executes <see cref="Command"/> with <see cref="CommandParameter"/> when it can execute.
    /// </summary>
    public class InvokeCommandAction : Freezable
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            nameof(Command), typeof(ICommand), typeof(InvokeCommandAction), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction), new PropertyMetadata(null));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        internal void Invoke()
        {
            ICommand command = Command;
            if (command != null && command.CanExecute(CommandParameter))
                command.Execute(CommandParameter);
        }

        protected override Freezable CreateInstanceCore() => new InvokeCommandAction();
    }

    /// <summary>
    /// The triggers of one element: a trigger added is attached to it, one removed is detached.
    /// </summary>
    public class TriggerCollection : FreezableCollection<EventTrigger>
    {
        private readonly DependencyObject _owner;

        internal TriggerCollection(DependencyObject owner)
        {
            _owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (EventTrigger trigger in e.OldItems)
                    trigger.Detach();
            if (e.NewItems != null)
                foreach (EventTrigger trigger in e.NewItems)
                    trigger.Attach(_owner);
        }

        protected override Freezable CreateInstanceCore() => new TriggerCollection(null);
    }
}
