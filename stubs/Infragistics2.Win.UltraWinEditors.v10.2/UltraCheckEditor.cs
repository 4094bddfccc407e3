// Stand-in for Infragistics.Win.UltraWinEditors.UltraCheckEditor: a Windows Forms check box.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraCheckEditor : CheckBox, ISupportInitialize
    {
        public bool UseMnemonics
        {
            get { return UseMnemonic; }
            set { UseMnemonic = value; }
        }

        public new Appearance Appearance { get; set; }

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
