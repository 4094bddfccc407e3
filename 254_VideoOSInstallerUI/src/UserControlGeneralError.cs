using System.Windows.Forms;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// The error page's detail panel for a general error: the error text, read-only and
    /// scrollable so that it can be copied.
    /// </summary>
    public class UserControlGeneralError : UserControl
    {
        private readonly TextBox _textBoxError;

        public UserControlGeneralError()
        {
            _textBoxError = new TextBox
            {
                Name = "textBoxError",
                Dock = DockStyle.Fill,
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical
            };
            Controls.Add(_textBoxError);
            Name = "UserControlGeneralError";
        }

        public void SetErrorText(string errorText)
        {
            _textBoxError.Text = errorText;
        }
    }
}
