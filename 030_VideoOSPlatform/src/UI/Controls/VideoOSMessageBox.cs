using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A modal message box of the VideoOS look: a title, a header, a message, an optional icon and
    /// buttons. Closing it without a button gives the default result.
    /// </summary>
    public static class VideoOSMessageBox
    {
        /// <summary>
        /// The buttons shown.
        /// </summary>
        public enum Buttons
        {
            OKCancel,

            // The client's (240) confirmations: Yes and No
            YesNo,

            // The client's (240) notices: one OK button
            Ok
        }

        /// <summary>
        /// The button that closed the message box.
        /// </summary>
        public enum ResultButtons
        {
            OK,
            Cancel,

            // The buttons of YesNo
            Yes,
            No
        }

        /// <summary>
        /// How a button of the message box looks.
        /// </summary>
        public enum ButtonAppearances
        {
            Normal,
            Emphasized,
            Warning
        }

        /// <summary>
        /// Captions that replace the default ones; null keeps the default.
        /// </summary>
        public class Options
        {
            public string OKButtonText { get; set; }

            public string YesButtonText { get; set; }

            public string NoButtonText { get; set; }

            public ButtonAppearances YesButtonAppearance { get; set; }
        }

        /// <summary>
        /// How the message box was closed.
        /// </summary>
        public class Result
        {
            internal Result(ResultButtons button)
            {
                Button = button;
            }

            public ResultButtons Button { get; }
        }

        /// <summary>
        /// Shows the message box over <paramref name="owner"/> and returns when it is closed.
        /// </summary>
        public static Result Show(Window owner, string title, string header, string message, Buttons buttons,
            ResultButtons defaultResult, VideoOSIconSourceBase icon = null, Options options = null)
        {
            return Show(owner, title, header, message, buttons, defaultResult, icon, false, options);
        }

        /// <summary>
        /// Shows the message box over <paramref name="owner"/>, above all other windows when <paramref name="topmost"/> is set,
        /// and returns when it is closed.
        /// </summary>
        public static Result Show(Window owner, string title, string header, string message, Buttons buttons,
            ResultButtons defaultResult, VideoOSIconSourceBase icon, bool topmost, Options options = null)
        {
            var result = defaultResult;
            var window = new VideoOSWindow
            {
                Title = title,
                Owner = owner,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                Topmost = topmost
            };

            var buttonPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Button AddButton(string caption, ResultButtons resultButton, bool isDefault, bool isCancel)
            {
                var button = new Button { Content = caption, IsDefault = isDefault, IsCancel = isCancel, MinWidth = 75, Margin = new Thickness(8, 0, 0, 0) };
                button.Click += (sender, e) =>
                {
                    result = resultButton;
                    window.Close();
                };
                buttonPanel.Children.Add(button);
                return button;
            }

            if (buttons == Buttons.OKCancel)
            {
                AddButton(options?.OKButtonText ?? "OK", ResultButtons.OK, true, false);
                AddButton("Cancel", ResultButtons.Cancel, false, true);
            }
            else if (buttons == Buttons.Ok)
            {
                AddButton(options?.OKButtonText ?? "OK", ResultButtons.OK, true, true);
            }
            else if (buttons == Buttons.YesNo)
            {
                var yesButton = AddButton(options?.YesButtonText ?? "Yes", ResultButtons.Yes, defaultResult == ResultButtons.Yes, false);
                AddButton(options?.NoButtonText ?? "No", ResultButtons.No, defaultResult != ResultButtons.Yes, true);
                if (options?.YesButtonAppearance == ButtonAppearances.Emphasized)
                    yesButton.FontWeight = FontWeights.SemiBold;
                else if (options?.YesButtonAppearance == ButtonAppearances.Warning)
                    yesButton.Foreground = System.Windows.Media.Brushes.DarkRed;
            }

            var content = new StackPanel { Margin = new Thickness(16) };
            if (icon != null)
                content.Children.Add(new VideoOSIcon { IconSource = icon, HorizontalAlignment = HorizontalAlignment.Left });
            if (!string.IsNullOrEmpty(header))
                content.Children.Add(new TextBlock { Text = header, FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 0, 0, 8) });
            content.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 400, Margin = new Thickness(0, 0, 0, 16) });
            content.Children.Add(buttonPanel);
            window.Content = content;

            window.ShowDialog();
            return new Result(result);
        }
    }
}
