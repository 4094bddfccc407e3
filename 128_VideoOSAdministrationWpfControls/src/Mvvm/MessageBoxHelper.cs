/*
 * Shows a message box from markup without code-behind. The text, caption, buttons and icon are
 * stored as attached properties on some element, and the shared Command, given that element as its
 * parameter, reads them and shows the box. The WPF button and image values are converted to their
 * Windows Forms counterparts before Utils.ShowMessage is called. When the element sits in a
 * window, that window is wrapped as a Win32 owner for the box.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VideoOS.Administration.WpfControls.Interop;
using Utils = VideoOS.Common.Controls.Utils;

namespace VideoOS.Administration.WpfControls.Mvvm
{
    public static class MessageBoxHelper
    {
        /// <summary>
        /// When a property is unset, the defaults are empty text and caption, an OK button and no
        /// icon.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached("Text", typeof(string), typeof(MessageBoxHelper), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.RegisterAttached("Caption", typeof(string), typeof(MessageBoxHelper), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ButtonsProperty =
            DependencyProperty.RegisterAttached(
                "Buttons",
                typeof(MessageBoxButton),
                typeof(MessageBoxHelper),
                new PropertyMetadata(MessageBoxButton.OK));

        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.RegisterAttached(
                "Image",
                typeof(MessageBoxImage),
                typeof(MessageBoxHelper),
                new PropertyMetadata(MessageBoxImage.None));

        /// <summary>
        /// One command instance serves every element. All per-use data travels in the command
        /// parameter, so the command holds no state.
        /// </summary>
        private static readonly ShowPopUpCommandImpl ShowPopUpCommand = new ShowPopUpCommandImpl();

        public static void SetButtons(DependencyObject element, MessageBoxButton value)
        {
            if (element == null)
            {
                throw new System.ArgumentNullException("element");
            }
            element.SetValue(ButtonsProperty, value);
        }

        public static void SetImage(DependencyObject element, MessageBoxImage value)
        {
            if (element == null)
            {
                throw new System.ArgumentNullException("element");
            }
            element.SetValue(ImageProperty, value);
        }

        public static MessageBoxImage GetImage(DependencyObject element)
        {
            if (element == null)
            {
                throw new System.ArgumentNullException("element");
            }
            return (MessageBoxImage)element.GetValue(ImageProperty);
        }

        public static MessageBoxButton GetButtons(DependencyObject element)
        {
            if (element == null)
            {
                throw new System.ArgumentNullException("element");
            }
            return (MessageBoxButton)element.GetValue(ButtonsProperty);
        }

        /// <summary>
        /// Bind a button's Command to this and its CommandParameter to the element carrying the
        /// attached properties, for example the button itself.
        /// </summary>
        public static ICommand Command
        {
            get
            {
                return ShowPopUpCommand;
            }
        }

        public static void SetText(DependencyObject element, string value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(TextProperty, value);
        }

        public static string GetText(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return (string)element.GetValue(TextProperty);
        }

        public static void SetCaption(DependencyObject element, string value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(CaptionProperty, value);
        }

        public static string GetCaption(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return (string)element.GetValue(CaptionProperty);
        }

        private class ShowPopUpCommandImpl : ICommand
        {
            /// <summary>
            /// The command is enabled for any DependencyObject parameter. A null or other parameter
            /// disables it, so a button with no CommandParameter stays disabled.
            /// </summary>
            public bool CanExecute(object parameter)
            {
                var dependencyObject = parameter as DependencyObject;
                if (dependencyObject == null)
                {
                    return false;
                }
                return true;
            }

            public void Execute(object parameter)
            {
                var dependencyObject = parameter as DependencyObject;
                if (dependencyObject == null)
                {
                    return;
                }
                // Window.GetWindow returns null for an element not hosted in a window, and the box
                // is then shown with no owner.
                Window window = Window.GetWindow(dependencyObject);

                // All four values are read at execution time, so changes made after the binding
                // was set up are used.
                Utils.ShowMessage(GetCaption(dependencyObject), GetText(dependencyObject), GetButtons(dependencyObject).AsWinFormsMessageBoxButtons(), GetImage(dependencyObject).AsWinFormsMessageBoxIcon(),
                                  (window == null) ? null : new Win32Window(window), false);
            }

            /// <summary>
            /// Forwards to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own
            /// triggers, such as focus or input changes, and the command never raises the event
            /// itself.
            /// </summary>
            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }
        }
    }
}
