using System;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.Platform.UI.Markup
{
    /// <summary>
    /// Watches one property of one source object through a one-way binding, so that dependency
    /// properties and INotifyPropertyChanged properties are watched alike, and calls back when the
    /// value changes.
    /// </summary>
    internal sealed class PropertyListener : DependencyObject
    {
        private static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(PropertyListener), new PropertyMetadata(null, OnValueChanged));

        private readonly Action _changed;
        private bool _attaching;

        internal PropertyListener(object source, string propertyName, Action changed)
        {
            _changed = changed;

            // The first value that the binding delivers is the current one, not a change.
            _attaching = true;
            BindingOperations.SetBinding(this, ValueProperty, new Binding(propertyName) { Source = source, Mode = BindingMode.OneWay });
            _attaching = false;
        }

        internal void Detach()
        {
            BindingOperations.ClearBinding(this, ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var listener = (PropertyListener)d;
            if (!listener._attaching)
            {
                listener._changed();
            }
        }
    }
}
