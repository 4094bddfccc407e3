using System.Diagnostics;

namespace VideoOS.Installer.UI.ErrorHandling
{
    /// <summary>
    /// What the error page's action button does: it starts a program (with its arguments), and
    /// ActionText is the button's text.
    /// </summary>
    public class ErrorAction
    {
        private readonly string _fileName;
        private readonly string _arguments;

        public ErrorAction(string actionText, string fileName, string arguments)
        {
            ActionText = actionText;
            _fileName = fileName;
            _arguments = arguments;
        }

        public string ActionText { get; }

        public virtual void ExecuteAction()
        {
            Process.Start(_fileName, _arguments);
        }
    }

    /// <summary>
    /// Restarts the computer, so that an installation that needs it can continue.
    /// </summary>
    public class RestartAction : ErrorAction
    {
        public RestartAction()
            : base(Properties.Resources.ErrorMessage_RestartLabelHead, "shutdown.exe", "/r /t 0")
        {
        }
    }
}
