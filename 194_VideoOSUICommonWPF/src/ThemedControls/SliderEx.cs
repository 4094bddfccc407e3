using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.ThemedControls
{
    /// <summary>
    /// Extended themed "Slider" control.
    /// </summary>
    public class SliderEx : Slider
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SliderEx"/> class.
        /// </summary>
        public SliderEx()
        { }

        #endregion
    }
}
