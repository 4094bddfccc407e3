// Stand-in for Infragistics.Win.UltraWinStatusBar.UltraStatusBar: a Windows Forms status strip.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
    public class UltraStatusBar : StatusStrip
    {
    }
}
