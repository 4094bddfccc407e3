/*
 * A XAML trigger action that asks the user to confirm checking a CheckBox. When it fires, it shows
 * a Yes/No question box with the bound Message and Title, and clears the check again if the answer
 * is No.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Commands
{
    public class ConfirmInvokeCommandAction : TriggerAction<DependencyObject>
    {
        
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(ConfirmInvokeCommandAction));

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ConfirmInvokeCommandAction));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            var checkbox = AssociatedObject as CheckBox;
            // It acts only when attached to a CheckBox that is now checked; any other attached
            // object, or an unchecked box, leaves it doing nothing.
            if (checkbox != null && checkbox.IsChecked.Value)
            {
                if (MessageBox.Show(Message, Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    // Answering No undoes the check; Yes leaves the box as the user set it.
                    checkbox.IsChecked = false;
                }
            }
        }
    }
}
