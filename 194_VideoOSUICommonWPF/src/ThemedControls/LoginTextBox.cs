using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.ThemedControls
{
    /// <summary>
    /// Themed "LoginTextBox" control.
    /// </summary>
    public class LoginTextBox : TextBox
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginTextBox"/> class.
        /// </summary>
        public LoginTextBox()
        { }

        #endregion
    }
}
