using System.Windows.Controls.Primitives;

namespace VideoOS.UI.Common.WPF.ThemedControls
{
    /// <summary>
    /// Themed "ToolbarToggleButton" control.
    /// </summary>
    public class ToolbarToggleButton : ToggleButton
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarToggleButton"/> class.
        /// </summary>
        public ToolbarToggleButton()
        { }

        #endregion
    }
}
