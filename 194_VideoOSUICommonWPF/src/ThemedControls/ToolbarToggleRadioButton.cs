using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.ThemedControls
{
    /// <summary>
    /// Themed "ToolbarToggleRadioButton" control.
    /// </summary>
    public class ToolbarToggleRadioButton : RadioButton
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarToggleRadioButton"/> class.
        /// </summary>
        public ToolbarToggleRadioButton()
        { }

        #endregion
    }
}
