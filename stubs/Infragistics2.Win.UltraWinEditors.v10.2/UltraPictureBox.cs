// Stand-in for Infragistics.Win.UltraWinEditors.UltraPictureBox: a Windows Forms picture box that
// shows its image zoomed over its appearance's back colour.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraPictureBox : PictureBox
    {
        public UltraPictureBox()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public Appearance Appearance { get; } = new Appearance();

        public new UIElementBorderStyle BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? UIElementBorderStyle.None : UIElementBorderStyle.Solid; }
            set { base.BorderStyle = value == UIElementBorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public Color BorderShadowColor { get; set; }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (!Appearance.BackColor.IsEmpty)
                BackColor = Appearance.BackColor;
            base.OnPaintBackground(pevent);
        }
    }
}
