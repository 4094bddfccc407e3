/*
 * Shows a WPF window of fixed width, which cannot be resized, explaining which devices of a
 * project could not be opened. It contains a bold header, a wrapped description, a collapsed table
 * of device names and messages, and an OK button.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.UI.Common.Forms.resources;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Lists the devices of an opened project that this system does not support, with the error
    /// of each under the details.
    /// </summary>
    internal class OpenProjectErrorMsg : Window
    {
        internal OpenProjectErrorMsg(List<DatabaseErrors> databaseErrors)
        {
            Title = DialogLoginResources.OpenProjectErrorTitle;
            Width = 500;
            // Only the height follows the content; the width stays at 500.
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var errors = new DataGrid { ItemsSource = databaseErrors, AutoGenerateColumns = false, IsReadOnly = true, MaxHeight = 200 };
            // Columns bind by property name to each item's Devices and Message. Renaming either
            // property on DatabaseErrors empties its column without a compile error.
            errors.Columns.Add(new DataGridTextColumn { Header = DialogLoginResources.OpenProjectErrorHeaderDeviceNames, Binding = new Binding("Devices") });
            errors.Columns.Add(new DataGridTextColumn { Header = DialogLoginResources.OpenProjectErrorHeaderErrorMessage, Binding = new Binding("Message") });
            var details = new Expander { Header = DialogLoginResources.OpenProjectErrorShowDetails, Content = errors };
            // The header text swaps on each expand and collapse to name the next action.
            details.Expanded += (sender, e) => details.Header = DialogLoginResources.OpenProjectErrorHideDetails;
            details.Collapsed += (sender, e) => details.Header = DialogLoginResources.OpenProjectErrorShowDetails;

            // Because the button is both the default and the cancel button, it answers both Enter
            // and Escape.
            var ok = new Button { Content = DialogLoginResources.OpenProjectErrorOK, IsDefault = true, IsCancel = true, Width = 75, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            ok.Click += (sender, e) => Close();

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = DialogLoginResources.OpenProjectErrorHeaderText, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock { Text = DialogLoginResources.OpenProjectErrorDescriptionText, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 6) });
            panel.Children.Add(details);
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
