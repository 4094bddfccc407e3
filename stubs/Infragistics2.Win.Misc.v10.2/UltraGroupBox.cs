// Stand-in for Infragistics.Win.Misc.UltraGroupBox: a Windows Forms group box.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraGroupBox : GroupBox, System.ComponentModel.ISupportInitialize
    {
        public System.Drawing.Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
