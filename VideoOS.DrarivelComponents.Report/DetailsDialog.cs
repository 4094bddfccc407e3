using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.DrarivelComponents.Report
{
    /// <summary>
    /// What the report details dialog shows once a report is done: its status, and either where the report was saved
    /// (with a button that opens it) or the errors that stopped it.
    /// </summary>
    public class DetailsDialogModel
    {
        public string StatusText { get; set; }

        public bool ShowReportLocation { get; set; }

        public string ReportLocationPath { get; set; }

        /// <summary>The report's file, as a full path or a name in <see cref="ReportLocationPath"/>.</summary>
        public string ReportFileName { get; set; }

        public bool ShowOpenButton { get; set; }

        public bool ShowErrorMessages { get; set; }

        public IEnumerable<string> ErrorMessages { get; set; }

        /// <summary>The path of the report file.</summary>
        public string ReportFilePath => string.IsNullOrEmpty(ReportFileName) || Path.IsPathRooted(ReportFileName) || string.IsNullOrEmpty(ReportLocationPath)
            ? ReportFileName
            : Path.Combine(ReportLocationPath, ReportFileName);
    }

    /// <summary>
    /// The report details dialog: it shows the <see cref="DetailsDialogModel"/> set as its DataContext.
    /// </summary>
    public class DetailsDialog : Window
    {
        public DetailsDialog()
        {
            Title = "Report";
            Width = 480;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            DataContextChanged += (sender, args) => Content = CreateContent(DataContext as DetailsDialogModel);
        }

        private UIElement CreateContent(DetailsDialogModel model)
        {
            var panel = new StackPanel { Margin = new Thickness(10) };
            if (model == null)
                return panel;
            panel.Children.Add(new TextBlock { Text = model.StatusText, TextWrapping = TextWrapping.Wrap });
            if (model.ShowReportLocation)
                panel.Children.Add(new TextBlock { Margin = new Thickness(0, 8, 0, 0), Text = model.ReportFilePath, TextWrapping = TextWrapping.Wrap });
            if (model.ShowErrorMessages && model.ErrorMessages != null)
                panel.Children.Add(new TextBlock { Margin = new Thickness(0, 8, 0, 0), Text = string.Join("\n", model.ErrorMessages.Where(m => !string.IsNullOrEmpty(m))), TextWrapping = TextWrapping.Wrap });

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 10, 0, 0) };
            if (model.ShowOpenButton)
            {
                var openButton = new Button { Content = "Open", MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
                openButton.Click += (sender, args) =>
                {
                    Process.Start(new ProcessStartInfo(model.ReportFilePath) { UseShellExecute = true });
                    Close();
                };
                buttons.Children.Add(openButton);
            }
            buttons.Children.Add(new Button { Content = "Close", IsCancel = true, IsDefault = true, MinWidth = 75 });
            panel.Children.Add(buttons);
            return panel;
        }
    }
}
