// Stand-in for Infragistics.Win.Misc.UltraPanel: a Windows Forms panel whose controls stand in its
// client area, the panel itself.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraPanel : Panel
    {
        public Control ClientArea => this;
    }
}
