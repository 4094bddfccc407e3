// Stand-in for Infragistics.Win.Misc.UltraButton: a Windows Forms button whose Appearance gives
// its image (an Image, or an index into ImageList) and text colour, applied again whenever the
// appearance changes.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button
    {
        private Appearance _appearance;

        public Appearance Appearance
        {
            get { return _appearance ?? (Appearance = new Appearance()); }
            set
            {
                if (_appearance != null)
                    _appearance.PropertyChanged -= OnAppearanceChanged;
                _appearance = value;
                if (value == null)
                    return;
                value.PropertyChanged += OnAppearanceChanged;
                OnAppearanceChanged(value, null);
            }
        }

        private void OnAppearanceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_appearance.Image is int index)
                ImageIndex = index;
            else if (_appearance.Image is Image image)
                Image = image;
            if (!_appearance.ForeColor.IsEmpty)
                ForeColor = _appearance.ForeColor;
        }
    }
}
