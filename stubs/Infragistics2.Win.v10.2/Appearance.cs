// Stand-in for Infragistics.Win.Appearance: the look of an Infragistics control. Image is an
// Image or an index into the control's ImageList; FontData and ForceApplyResources are what the
// designer code hands to ComponentResourceManager.ApplyResources. A change of Image, ForeColor or BackColor is
// raised through PropertyChanged, so that a control showing the appearance applies it again.
using System.ComponentModel;
using System.Drawing;

namespace Infragistics.Win
{
    public class Appearance : Infragistics.Shared.SubObjectBase, INotifyPropertyChanged
    {
        private object _image;
        private Color _foreColor;
        private Color _backColor;

        public event PropertyChangedEventHandler PropertyChanged;

        public object Image
        {
            get { return _image; }
            set
            {
                _image = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Image)));
            }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                _foreColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ForeColor)));
            }
        }

        public FontData FontData { get; } = new FontData();

        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                _backColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BackColor)));
            }
        }

        public Appearance()
        {
        }

        /// <summary>An appearance of a control's named appearances (the designer's form).</summary>
        public Appearance(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public HAlign ImageHAlign { get; set; }

        public VAlign ImageVAlign { get; set; }

        public VAlign TextVAlign { get; set; }

        public Color ForeColorDisabled { get; set; }

        public Color BorderColor { get; set; }

        public HAlign TextHAlign { get; set; }

        public TextTrimming TextTrimming { get; set; }

        /// <summary>The second colour of a gradient background, drawn as BackGradientStyle gives.</summary>
        public Color BackColor2 { get; set; }

        public GradientStyle BackGradientStyle { get; set; }

        /// <summary>How much of the themed look shows through (the stand-in draws no themes).</summary>
        public Alpha ThemedElementAlpha { get; set; }

        public GradientAlignment BackGradientAlignment { get; set; }
    }

    /// <summary>
    /// Stand-in for Infragistics.Win.FontData: the font settings of an appearance, filled from
    /// resources.
    /// </summary>
    public class FontData
    {
    }
}
