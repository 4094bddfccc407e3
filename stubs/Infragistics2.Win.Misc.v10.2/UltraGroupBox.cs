// Stand-in for Infragistics.Win.Misc.UltraGroupBox: a Windows Forms group box.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraGroupBox : GroupBox
    {
        public System.Drawing.Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }
    }
}
