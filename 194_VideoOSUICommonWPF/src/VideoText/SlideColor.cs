using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.VideoText
{
    /// <summary>
    /// Used to make bindings easier in property window.
    /// </summary>
    public class SlideColor
    {
        /// <summary>
        /// Backing color brush.
        /// </summary>
        public SolidColorBrush SolidColorBrush { get; set; }

        /// <summary>
        /// Localization dependent name of the color.
        /// </summary>
        public string ColorName { get; set; }
    }
}
