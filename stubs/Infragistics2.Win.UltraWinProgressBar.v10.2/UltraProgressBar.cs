// Stand-in for Infragistics.Win.UltraWinProgressBar.UltraProgressBar: a Windows Forms progress bar.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinProgressBar
{
    public class UltraProgressBar : ProgressBar
    {
    }
}
