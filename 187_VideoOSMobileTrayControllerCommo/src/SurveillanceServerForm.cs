/*
 * Lets the user enter or change a surveillance server URL, checks its format and, when a login
 * checker is supplied, verifies the login on a background task before closing with OK. Pressing OK
 * or Enter accepts at once when the trimmed text equals the URL passed in. Otherwise ValidateInput
 * checks the text, and then the form either accepts directly or hands ValidateLogin,
 * BeginValidation and EndValidation to a CycleTaskMember. The begin and end steps marshal to the
 * UI thread, and the end step either accepts or shows the LoginCheckStrings message for the
 * result.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common
{
    public partial class SurveillanceServerForm : Form
    {
        public string OldServerUrl { get; private set; }
        public string ServerUrl;
        public bool Edited;
        /// <summary>
        /// Indexed by casting a LoginCheckResult to int, so the entries must stay in the enum's
        /// order.
        /// </summary>
        public static string[] LoginCheckStrings = {
            Messages.MsgInvalidServerUrlFormat,
            "", // Not used
            "", // Not used
            Messages.MsgLoginFailedServerNotFound,
            Messages.MsgLoginFailedInvalidUser,
            "", // This should never happen (LoginCheckResult.Success) : the form will be closed instead with DialogResult.OK
            "" // Not used
        };

        /// <summary>
        /// Guards _loginValidation, which ValidateLogin writes from the validation task.
        /// </summary>
        private readonly object _lockObj = new object();
        
        private LoginCheck.LoginCheckResult _loginValidation;
        private CycleTaskMember _validationThread;
        private readonly Func<string, LoginCheck.LoginCheckResult> _checkLogin;
        /// <summary>
        /// Captured by ValidationRequired on the UI thread when OK is pressed, so the background
        /// check uses that value and not later edits.
        /// </summary>
        private string _serverUri;

        private static readonly string[] ValidSchemes = {
            Uri.UriSchemeHttp,
            Uri.UriSchemeHttps
        };

        private SurveillanceServerForm()
        {
            InitializeComponent();
        }

        public SurveillanceServerForm(string serverUri)
            : this(serverUri, null)
        { }

        public SurveillanceServerForm(string serverUri, Func<string, LoginCheck.LoginCheckResult> checkLogin) : this()
        {
            Edited = false;

            tbServerURI.Text = serverUri.Trim();

            OldServerUrl = serverUri;

            TrayUtil.SelectTextBox(tbServerURI);

            // Subscribed only after the initial text is set, so filling the box does not mark the
            // form as Edited.
            tbServerURI.TextChanged += tbCommon_TextChanged;

            pbProgressBar.Image = Resources.ImageResources.infinite_progress_bar;

            Text = Messages.MsgCaptionSurveillanceServer;

            _checkLogin = checkLogin;

            SetValidationPanelWidth();
        }

        public void Init(IResourceProvider resourceProvider)
        {
            if (resourceProvider != null)
                Icon = resourceProvider.MainIcon;
        }

        private void SetValidationPanelWidth()
        {
            // Makes the panel as wide as the label's right edge plus pbProgressBar.Left, which
            // acts as the right padding.
            panelValidating.Width = lblValidating.Left + lblValidating.Width + pbProgressBar.Left;
        }

        private bool ValidateInput()
        {
            if (!Edited)
                // The user hasn't edited any fields, and will therefore be accepting any current values.
                // No need for validating input that has already been validated.
                return true;

            var checkServerUri = tbServerURI.Text.Trim();

            if (string.IsNullOrWhiteSpace(checkServerUri))
            {
                TrayUtil.ReportWarning(Messages.MsgServerURIEmpty);
                TrayUtil.SelectTextBox(tbServerURI);
                return false;
            }

            Uri uriResult;
            if (!Uri.TryCreate(checkServerUri, UriKind.Absolute, out uriResult) || !ValidSchemes.Contains(uriResult.Scheme))
            {
                TrayUtil.ReportWarning(LoginCheckStrings[(int)LoginCheck.LoginCheckResult.InvalidServerUriFormat]);
                return false;
            }

            return true;
        }

        private void ValidateCredentials()
        {
            if (!ValidateInput())
                return;

            if (_checkLogin != null)
            {
                _validationThread = new CycleTaskMember(ValidateLogin, BeginValidation, EndValidation, 10);
                _validationThread.StartTask();
            }
            else
            {
                AcceptCredentials();
            }
        }

        private void SetEnabledState(bool state)
        {
            // Only direct children are touched, and Cancel stays enabled so the user can leave
            // during validation.
            foreach (Control c in Controls)
                if ((c is Button && c != btnCancel) || c is TextBox || c is ComboBox)
                    c.Enabled = state;
        }

        private bool ValidationRequired()
        {
            _serverUri = tbServerURI.Text.Trim();

            // Ordinal comparison, so a change in letter case alone also counts as a change.
            return _serverUri != OldServerUrl;
        }
        
        private void AcceptCredentials()
        {
            ServerUrl = tbServerURI.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }

        private delegate void ValidationDelegate();

        private void BeginValidation()
        {
            if (InvokeRequired)
            {
                // Reposts this method to the UI thread and returns, because the task may call it
                // from another thread.
                BeginInvoke(new ValidationDelegate(BeginValidation));
                return;
            }
            SetEnabledState(false);
            panelValidating.BringToFront();
            panelValidating.Visible = true;
            // Centres the panel horizontally and within the area above pbBorder; for example, a
            // client width of 300 and a panel width of 200 gives Left = 50.
            panelValidating.Left = (ClientSize.Width - panelValidating.Width) >> 1;
            panelValidating.Top = (pbBorder.Top - panelValidating.Height) >> 1;
        }

        private void ValidateLogin()
        {
            var result = _checkLogin(_serverUri);
            lock (_lockObj)
            {
                _loginValidation = result;
            }
            // Asks the task to stop once the single result is stored.
            if (_validationThread != null)
                _validationThread.SignalTaskToStop();
        }

        private void EndValidation()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ValidationDelegate(EndValidation));
                return;
            }
            panelValidating.Visible = false;
            // Runs on the UI thread after the task ends, so it reads the result that ValidateLogin
            // stored.
            if (LoginCheck.LoginCheckResult.LoginSuccess == _loginValidation)
            {
                AcceptCredentials();
            }
            else
            {
                SetEnabledState(true);
                PrintValidationError();
            }
        }

        private void PrintValidationError()
        {
            TrayUtil.ReportWarning(LoginCheckStrings[(int)(_loginValidation)]);
            // Brings the dialog back to the front after the warning so the user can correct the
            // URL.
            Activate();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!ValidationRequired())
            {
                AcceptCredentials();
                return;
            }
            ValidateCredentials();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void tbCommon_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the box takes the same path as clicking OK.
            if (e.KeyChar == '\r')
                btnOK_Click(btnOK, new EventArgs());
        }

        private void tbCommon_TextChanged(object sender, EventArgs e)
        {
            // Once set, this stays true even if the text is edited back to its original value.
            Edited = true;
        }
    }
}
