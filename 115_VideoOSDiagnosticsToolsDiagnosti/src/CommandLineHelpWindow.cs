// The command-line help the tool shows for a wrong single argument (its view was not in the tree):
// the forms the tool's start accepts.
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool
{
    public class CommandLineHelpWindow : MetroWindow
    {
        public const string HelpText =
            "Usage:\n" +
            "  DiagnosticsTool                      opens the window\n" +
            "  DiagnosticsTool C:\\path\\file.mclog   opens a saved configuration log\n" +
            "  DiagnosticsTool /out:FOLDER [/msc:CASE] [/logdays:N]\n" +
            "      collects this machine's analysis (and its logs of the last N days) into a zip in FOLDER";

        public CommandLineHelpWindow()
        {
            Title = "Diagnostics tool command line";
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = new TextBlock { Text = HelpText, Margin = new Thickness(10), FontFamily = new System.Windows.Media.FontFamily("Consolas") };
        }
    }
}
