// Stand-in for MahApps.Metro: the message dialog that 115's diagnostics tool awaits, shown as a
// small modal WPF window with one button for each label the settings give.
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogResult
    {
        Canceled = -1,
        Negative = 0,
        Affirmative = 1,
        FirstAuxiliary,
        SecondAuxiliary
    }

    public enum MessageDialogStyle
    {
        Affirmative,
        AffirmativeAndNegative,
        AffirmativeAndNegativeAndSingleAuxiliary,
        AffirmativeAndNegativeAndDoubleAuxiliary
    }

    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; } = "OK";
        public string NegativeButtonText { get; set; } = "Cancel";
        public string FirstAuxiliaryButtonText { get; set; }
        public string SecondAuxiliaryButtonText { get; set; }
        public MessageDialogResult DefaultButtonFocus { get; set; } = MessageDialogResult.Negative;
    }

    public static class DialogManager
    {
        /// <summary>
        /// Shows the message with the buttons of the style and answers the one pressed; closing the
        /// dialog answers Canceled.
        /// </summary>
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            settings = settings ?? new MetroDialogSettings();
            var buttons = new List<KeyValuePair<MessageDialogResult, string>>
            {
                new KeyValuePair<MessageDialogResult, string>(MessageDialogResult.Affirmative, settings.AffirmativeButtonText)
            };
            if (style != MessageDialogStyle.Affirmative)
                buttons.Add(new KeyValuePair<MessageDialogResult, string>(MessageDialogResult.Negative, settings.NegativeButtonText));
            if (style == MessageDialogStyle.AffirmativeAndNegativeAndSingleAuxiliary || style == MessageDialogStyle.AffirmativeAndNegativeAndDoubleAuxiliary)
                buttons.Add(new KeyValuePair<MessageDialogResult, string>(MessageDialogResult.FirstAuxiliary, settings.FirstAuxiliaryButtonText));
            if (style == MessageDialogStyle.AffirmativeAndNegativeAndDoubleAuxiliary)
                buttons.Add(new KeyValuePair<MessageDialogResult, string>(MessageDialogResult.SecondAuxiliary, settings.SecondAuxiliaryButtonText));

            var result = MessageDialogResult.Canceled;
            var dialog = new Window { Title = title, Owner = window, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (var pair in buttons)
            {
                var button = new Button { Content = pair.Value, Margin = new Thickness(5), Padding = new Thickness(10, 2, 10, 2) };
                var answer = pair.Key;
                button.Click += (s, e) => { result = answer; dialog.Close(); };
                panel.Children.Add(button);
                if (answer == settings.DefaultButtonFocus)
                    button.Loaded += (s, e) => button.Focus();
            }
            var content = new StackPanel { Margin = new Thickness(10) };
            content.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 500, Margin = new Thickness(5) });
            content.Children.Add(panel);
            dialog.Content = content;
            dialog.ShowDialog();
            return Task.FromResult(result);
        }
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>
    /// A progress dialog: a modeless window with the message, an indeterminate bar and, when
    /// cancelable, a Cancel button that raises Canceled.
    /// </summary>
    public class ProgressDialogController
    {
        readonly Window _window;

        internal ProgressDialogController(Window window)
        {
            _window = window;
        }

        public event System.EventHandler Canceled;

        public bool IsCanceled { get; private set; }

        internal void Cancel()
        {
            IsCanceled = true;
            Canceled?.Invoke(this, System.EventArgs.Empty);
        }

        public Task CloseAsync()
        {
            _window.Dispatcher.Invoke(() => _window.Close());
            return Task.FromResult(true);
        }
    }

    public static class ProgressDialogExtensions
    {
        public static Task<ProgressDialogController> ShowProgressAsync(this MetroWindow window, string title, string message, bool isCancelable = false)
        {
            var dialog = new Window { Title = title, Owner = window, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            var controller = new ProgressDialogController(dialog);
            var content = new StackPanel { Margin = new Thickness(10) };
            content.Children.Add(new TextBlock { Text = message, Margin = new Thickness(5) });
            content.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 10, Width = 300, Margin = new Thickness(5) });
            if (isCancelable)
            {
                var cancel = new Button { Content = "Cancel", HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(5) };
                cancel.Click += (s, e) => controller.Cancel();
                content.Children.Add(cancel);
            }
            dialog.Content = content;
            dialog.Show();
            return Task.FromResult(controller);
        }
    }
}
