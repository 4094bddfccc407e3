// Stand-in for Infragistics.Win.Misc.UltraButton: a Windows Forms button whose Appearance gives
// its image (an Image, or an index into ImageList) and text colour.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button
    {
        private Appearance _appearance;

        public Appearance Appearance
        {
            get { return _appearance ?? (_appearance = new Appearance()); }
            set
            {
                _appearance = value;
                if (value == null)
                    return;
                if (value.Image is int index)
                    ImageIndex = index;
                else if (value.Image is Image image)
                    Image = image;
                if (!value.ForeColor.IsEmpty)
                    ForeColor = value.ForeColor;
            }
        }
    }
}
