using System.Drawing;
using System.Linq;

namespace VideoOS.Platform.Client
{
	/// <summary>
	/// Theme
	/// </summary>
    public class Theme
	{
        /// <summary>
        /// Fixed light palette: every colour is set here and the private setters mean only a
        /// subclass overriding the virtual getters can change them.
        /// </summary>
        public Theme()
        {
            BorderColor = Color.FromArgb(238, 238, 238);

            // The background gradient runs from a darker grey at the top to white at the bottom;
            // the title bar gradient in the next lines runs the other way, white to grey.
            GradientStartColor = Color.FromArgb(220, 220, 220);
            GradientStopColor = Color.FromArgb(255, 255, 255);

            BackgroundColor = Color.FromArgb(229, 229, 229);

            TitleBarGradientStartColor = Color.FromArgb(255, 255, 255);
            TitleBarGradientStopColor = Color.FromArgb(215, 215, 215);
            TitleBarTextColor = Color.FromArgb(49, 49, 49);

            TextColor = Color.FromArgb(49, 49, 49);

            ViewItemHeaderColor = Color.FromArgb(252, 252, 252);
            // The selected header inverts the unselected scheme: a near-black background with
            // white text, against a near-white background with dark grey text.
            ViewItemSelectedHeaderColor = Color.FromArgb(53, 53, 53);
            ViewItemHeaderTextColor = Color.FromArgb(49, 49, 49);
            ViewItemSelectedHeaderTextColor = Color.FromArgb(255, 255, 255);

            SeparatorLinesColor = Color.FromArgb(192, 192, 192);
        }

        /// <summary>
        /// getter for the theme type
        /// </summary>
        public virtual ThemeType ThemeType
        {
            // Always reports Light; the setter ignores any value, so a different type needs an
            // override of this property.
            get { return ThemeType.Light; }
            set { }
        }

        /// <summary>
        /// BorderColor
        /// </summary>
        public virtual Color BorderColor { get; private set; }

        #region Background, gradient
        /// <summary>
        /// BackgroundColor
        /// </summary>
        public virtual Color BackgroundColor { get; private set; }

        /// <summary>
        /// The colour that the background gradient starts with, while moving from the top to the bottom.
        /// </summary>
        public virtual Color GradientStartColor { get; private set; }

        /// <summary>
        /// GradientStopColor
        /// </summary>
        public virtual Color GradientStopColor { get; private set; }

        /// <summary>
        /// Color of the titleBar
        /// </summary>
        public virtual Color TitleBarGradientStartColor { get; private set; }

        /// <summary>
        /// Color of the titleBar
        /// </summary>
        public virtual Color TitleBarGradientStopColor { get; private set; }

        /// <summary>
        /// Color of the text on the titleBar
        /// </summary>
        public virtual Color TitleBarTextColor { get; private set; }
        #endregion
      
        /// <summary>
        /// TextColor
        /// </summary>
        public virtual Color TextColor { get; private set; }

        #region ViewItem Header
        /// <summary>
        /// the colour of a ViewItem Header when the ViewItem is not selected.
        /// </summary>
        public virtual Color ViewItemHeaderColor { get; private set; }

        /// <summary>
        /// the colour of a ViewItem Header when the ViewItem is selected.
        /// </summary>
        public virtual Color ViewItemSelectedHeaderColor { get; private set; }

        /// <summary>
        /// the colour of a ViewItem Header text when the ViewItem is not selected.
        /// </summary>
        public virtual Color ViewItemHeaderTextColor { get; private set; }

        /// <summary>
        /// the colour of a ViewItem Header text when the ViewItem is selected.
        /// </summary>
        public virtual Color ViewItemSelectedHeaderTextColor { get; private set; }
        #endregion

        /// <summary>
        /// SeparatorLinesColor
        /// </summary>
        public virtual Color SeparatorLinesColor { get; private set; }

    }
}
