/*
 * Two attached string properties that move elements into VisualStateManager states when their
 * values change, such as through a binding. ElementState calls GoToElementState on any
 * FrameworkElement. ControlState calls GoToState on a Control, and on a control that has not
 * loaded yet it waits for the Loaded event. Both throw InvalidOperationException when attached to
 * the wrong kind of object, and both ignore a null value.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Utils.MvvmHelpers
{
    public class VisualState : DependencyObject
    {
        /// <summary>
        /// Default null, so the callback fires on the first non-null value.
        /// </summary>
        public static readonly DependencyProperty ElementStateProperty =
                    DependencyProperty.RegisterAttached("ElementState",
                    typeof(System.String),
                    typeof(VisualState),
                    new PropertyMetadata(null, OnElementStateChanged));

        public static void SetElementState(DependencyObject instance, String value)
        {
            instance.SetValue(ElementStateProperty, value);
        }

        private static void OnElementStateChanged(DependencyObject instance, DependencyPropertyChangedEventArgs e)
        {
            var fElement = instance as FrameworkElement;
            if (fElement == null)
            {
                throw new InvalidOperationException("Property 'ElementState' can only be attached to objects of type 'FrameworkElement'.");
            }

            //Navigate to the appropriate state
            if (e.NewValue != null)
            {
                // The final true plays the state's transitions, and a null new value leaves the
                // element in its current state.
                VisualStateManager.GoToElementState(fElement, e.NewValue.ToString(), true);
            }

        }


        public static readonly DependencyProperty ControlStateProperty =
                    DependencyProperty.RegisterAttached("ControlState",
                    typeof(System.String),
                    typeof(VisualState),
                    new PropertyMetadata(null, OnControlStateChanged));


        public static void SetControlState(DependencyObject instance, String value)
        {
            instance.SetValue(ControlStateProperty, value);
        }

        private static void OnControlStateChanged(DependencyObject instance, DependencyPropertyChangedEventArgs e)
        {
            var control = instance as Control;
            if (control == null)
            {
                throw new InvalidOperationException("Property 'ControlState' can only be attached to objects of type 'Control'.");
            }

            //Navigate to the appropriate state
            if (e.NewValue != null)
            {
                // Before Loaded, the control's template may not be applied yet, so the state
                // change is deferred.
                if (control.IsLoaded)
                    VisualStateManager.GoToState(control, e.NewValue.ToString(), true);
                else
                {
                    RoutedEventHandler handler = null;
                    // The handler removes itself, so it runs once. It reads the property at load
                    // time, so if the value changes several times before loading, the latest one
                    // wins.
                    handler = (s, args) =>
                    {
                        control.Loaded -= handler;
                        var state = control.GetValue(ControlStateProperty);
                        if (state != null)
                            VisualStateManager.GoToState(control, state.ToString(), true);
                    };
                    control.Loaded += handler;
                }
            }
        }
    }

}
