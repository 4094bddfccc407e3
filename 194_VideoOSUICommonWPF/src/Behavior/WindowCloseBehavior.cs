/*
 * Attached behavior that runs a command when a window closes. Setting a non-null
 * CloseWindowCommand on a Window subscribes to Closed; setting null removes the subscription. When
 * the window closes, the command currently set is executed with the window as its parameter,
 * provided CanExecute allows it.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.Behavior
{
    /// <summary>
    /// CloseWindowCommand, set on a window, is executed with the window as its parameter once the window has closed.
    /// </summary>
    public static class WindowCloseBehavior
    {
        public static readonly DependencyProperty CloseWindowCommandProperty = DependencyProperty.RegisterAttached(
            "CloseWindowCommand", typeof(ICommand), typeof(WindowCloseBehavior), new PropertyMetadata(null, OnCloseWindowCommandChanged));

        public static ICommand GetCloseWindowCommand(DependencyObject @object)
        {
            return (ICommand)@object.GetValue(CloseWindowCommandProperty);
        }

        public static void SetCloseWindowCommand(DependencyObject @object, ICommand value)
        {
            @object.SetValue(CloseWindowCommandProperty, value);
        }

        private static void OnCloseWindowCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Window window)
            {
                // Unsubscribing first keeps repeated sets from adding the handler twice, and
                // setting null leaves no handler.
                window.Closed -= Window_Closed;
                if (e.NewValue != null)
                {
                    window.Closed += Window_Closed;
                }
            }
        }

        private static void Window_Closed(object sender, EventArgs e)
        {
            // The command is looked up at close time, so the last value set is the one that runs.
            var command = GetCloseWindowCommand((Window)sender);
            if (command != null && command.CanExecute(sender))
            {
                command.Execute(sender);
            }
        }
    }
}
