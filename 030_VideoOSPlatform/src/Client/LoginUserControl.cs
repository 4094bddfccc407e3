/*
 * A WPF base control for custom login screens that reports progress, a progress message and an
 * error message through dependency properties. Each property's change callback raises the matching
 * CLR event, and SignalCompleted raises Completed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.Client
{    
    public abstract class LoginUserControl : UserControl
    {
        /// <summary>
        /// Registered without a default value, so Progress starts at 0 and the two message
        /// properties start as null. WPF calls the callback only when a value actually changes, so
        /// setting the same value again raises no event.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register(
            "Progress", typeof(double), typeof(LoginUserControl),
            new PropertyMetadata((o, args) => ((LoginUserControl)o).ProgressChanged(o, new EventArgs())));

        public static readonly DependencyProperty ProgressMessageProperty = DependencyProperty.Register(
            "ProgressMessage", typeof(string), typeof(LoginUserControl),
            new PropertyMetadata((o, args) => ((LoginUserControl)o).ProgressMessageChanged(o, new EventArgs())));

        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register(
            "ErrorMessage", typeof(string), typeof(LoginUserControl),
            new PropertyMetadata((o, args) => ((LoginUserControl)o).ErrorMessageChanged(o, new EventArgs())));

        /// <summary>
        /// Empty initial handlers let these events be raised without a null check when nothing
        /// subscribes.
        /// </summary>
        public event EventHandler Completed = delegate { };
        public event EventHandler ProgressChanged = delegate { };
        public event EventHandler ProgressMessageChanged = delegate { };
        public event EventHandler ErrorMessageChanged = delegate { };

        protected LoginUserControl()
        {
        }

        public abstract void Init();

        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        public string ProgressMessage
        {
            get { return (string)GetValue(ProgressMessageProperty); }
            set { SetValue(ProgressMessageProperty, value); }
        }

        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        public void SignalCompleted()
        {
            Completed(this, new EventArgs());
        }
    }
}
