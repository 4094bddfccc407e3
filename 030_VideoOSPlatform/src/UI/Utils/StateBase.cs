using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using VideoOS.Platform.UI.Markup;

namespace VideoOS.Platform.UI.Utils
{
    /// <summary>
    /// Per-target state of a <see cref="BindingMarkupExtensionBase{TState,TValue}"/>: the element and
    /// property the extension was placed on, the value last resolved for them, and the listeners
    /// that make the value resolve again. Derived states add the elements that InitState finds.
    /// </summary>
    internal abstract class StateBase : INotifyPropertyChanged
    {
        private object _value;

        /// <summary>
        /// The element that the markup extension was placed on.
        /// </summary>
        public FrameworkElement TargetFrameworkElement { get; internal set; }

        /// <summary>
        /// The dependency property of <see cref="TargetFrameworkElement"/> that receives the value.
        /// </summary>
        public DependencyProperty TargetProperty { get; internal set; }

        /// <summary>
        /// The resolved value. The target property is bound to it, so setting it updates the target.
        /// </summary>
        public object Value
        {
            get => _value;
            internal set
            {
                if (Equals(_value, value))
                {
                    return;
                }

                _value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        /// <summary>
        /// True between the target's Loaded and Unloaded, while the listeners are in place.
        /// </summary>
        internal bool IsAttached { get; set; }

        internal List<PropertyListener> Listeners { get; } = new List<PropertyListener>();

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
