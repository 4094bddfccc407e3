// Stand-in for the Lanmerel Keep Windows app's export progress window: a window with the progress bar
// that a plug-in moves while it exports.
using System.Windows;
using System.Windows.Controls;

namespace Lanmerel.Keep.Windows.Contracts.VideoPlayer
{
    public class ExportProgressDialog : Window
    {
        public ExportProgressDialog()
        {
            Title = "Export";
            Width = 300;
            Height = 80;
            ProgressBar = new ProgressBar { Minimum = 0, Maximum = 100 };
            Content = ProgressBar;
        }

        public ProgressBar ProgressBar { get; }
    }
}
