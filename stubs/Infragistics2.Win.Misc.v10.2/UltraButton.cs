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

        private UIElementButtonStyle _buttonStyle;

        /// <summary>Borderless styles draw the button flat, without a border.</summary>
        public UIElementButtonStyle ButtonStyle
        {
            get { return _buttonStyle; }
            set
            {
                _buttonStyle = value;
                bool borderless = value == UIElementButtonStyle.FlatBorderless || value == UIElementButtonStyle.Borderless;
                FlatStyle = borderless ? FlatStyle.Flat : FlatStyle.Standard;
                FlatAppearance.BorderSize = borderless ? 0 : 1;
            }
        }

        public Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        private Size _imageSize;

        /// <summary>The size that the appearance's image is shown at (empty: its own size).</summary>
        public Size ImageSize
        {
            get { return _imageSize; }
            set
            {
                _imageSize = value;
                if (_appearance != null)
                    OnAppearanceChanged(_appearance, null);
            }
        }

        private void OnAppearanceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_appearance.Image is int index)
                ImageIndex = index;
            else if (_appearance.Image is Image image)
                Image = ImageSize.IsEmpty || image.Size == ImageSize ? image : new Bitmap(image, ImageSize);
            if (!_appearance.ForeColor.IsEmpty)
                ForeColor = _appearance.ForeColor;
        }
    }
}
