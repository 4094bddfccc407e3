/*
 * Lets the user enter a management server address on an installer wizard page, checks that server
 * on a background thread, and reports the resolved addresses to the wizard. SetParameters fills
 * and may lock the text box. On Next, OnBeforeContinue validates the text, disables the controls,
 * starts TryLoginToServer asynchronously and returns false so the page stays. When the check ends,
 * EndTryManServer passes the result to Next on the UI thread, which re-enables the controls,
 * stores success in _serverChecked and invokes the wizard's Next handler again. Editing the text
 * clears _serverChecked, so the next attempt checks the server again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Sockets;
using System.Windows.Forms;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Common;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.UI.Framework;
using System.Drawing;
using VideoOS.Installer.UI.ErrorHandling;


namespace VideoOS.Installer.UI
{
    public partial class WizardPageServerSelection : WizardPageBase
    {
        /// <summary>
        /// True only after a successful check of the current text. It lets OnBeforeContinue pass at
        /// once, and any text edit resets it.
        /// </summary>
        private bool _serverChecked = false;
        /// <summary>
        /// Kept so that Next re-enables the text box only when the parameters did not lock it.
        /// </summary>
        private bool _serverUrlLocked = false;

        /// <summary>
        /// Assigned by the out argument of TryGetManagementServerInfo on the worker thread,
        /// whatever that call returns.
        /// </summary>
        private ManagementServerInfo _managementServerInfo;
        /// <summary>
        /// Set only after the scheme check passes, so it can hold an address whose login later
        /// failed.
        /// </summary>
        private Uri _managementServerAddress;

        public WizardPageServerSelection()
        {
            InitializeComponent();
            // Replaces the bracketed placeholder texts set in the designer with localized strings.
            LoadResources(); 
        }

        private void LoadResources()
        {
            this.labelHeadline.Text = Properties.Resources.ServerSelection_LabelHeader;
            this.labelSubHeading.Text = Properties.Resources.ServerSelection_LabelSubHeader;
            this.labelExample.Text = Properties.Resources.ServerSelection_LabelExample;
        }

        #region Events

        private void textBoxServerUrl_TextChanged(object sender, System.EventArgs e)
        {
            // Any edit invalidates an earlier successful check.
            _serverChecked = false;
        }

        /// <summary>
        /// Matches TryLoginToServer's signature so BeginInvoke/EndInvoke can run it off the UI
        /// thread.
        /// </summary>
        private delegate bool BeginTryManServersDelegate(Uri managementServerAddress);

        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            Wizard.NextButton.Show();
            Wizard.CancelButton.Text = Properties.Resources.btn_Cancel;//language

            if (Wizard.BackButton.Location == Wizard.NextButton.Location)
            {
                //Fix for DRARIVEL plug-in installer. Create back button on left side of next button
                Wizard.BackButton.Location = new Point(Wizard.BackButton.Location.X - Wizard.BackButton.Width - 2 , Wizard.BackButton.Location.Y);
            }

            // Clears any message left from an earlier visit. Because the designer leaves the icon
            // visible with labelMessage at Left 66, this first call hides the icon and moves the
            // label to 46.
            UpdateMessage(string.Empty, false);
        }

        public override void SetParameters(Dictionary<string, string> parameters)
        {
            string managementServerUri = null;
            // An invalid MANAGEMENTSERVERURI is ignored, so the box falls back to
            // MANAGEMENTAPPNAME and then to empty.
            if (parameters.ContainsKey("MANAGEMENTSERVERURI") && HostHelper.ValidateAddress(parameters["MANAGEMENTSERVERURI"], out _))
            {
                managementServerUri = parameters["MANAGEMENTSERVERURI"];
            }
            this.textBoxServerUrl.Text = managementServerUri ?? parameters.GetValueOrNull("MANAGEMENTAPPNAME") ?? string.Empty;

            // Only the exact lowercase string "true" locks the field.
            _serverUrlLocked = parameters.TryGetValue("LOCKMANAGEMENTSERVER", out string lockUi) && lockUi == "true";
            textBoxServerUrl.Enabled = !_serverUrlLocked;
        }

        public override Dictionary<string, string> CollectParameters()
        {
            var par = new Dictionary<string, string>();
            // If the text does not validate, an empty dictionary is returned. If it validates but
            // no check has succeeded, the null-conditional reads can yield null values.
            if (HostHelper.ValidateAddress(this.textBoxServerUrl.Text, out _))
            {
                par["MANAGEMENTAPPNAME"] = _managementServerInfo?.HttpAddress.AbsoluteUri;
                par["MANAGEMENTAPPNAMESECURE"] = _managementServerInfo?.HttpsAddress.AbsoluteUri;
                par["MANAGEMENTSERVERURI"] = _managementServerAddress?.AbsoluteUri;
                par["IDPADDRESS"] = _managementServerInfo?.IDPAddress.AbsoluteUri;
            }

            return par;
        }

        public override bool OnBeforeContinue()
        {
            if (_serverChecked)
            {
                return true;
            }

            // The wait cursor covers only this synchronous part; TryLoginToServer shows its own on
            // the worker thread.
            using (new ShowWaitCursor())
            {
                bool isUrlValid = true;
                try
                {
                    if (HostHelper.ValidateAddress(this.textBoxServerUrl.Text, out Uri managementServerUri))
                    {
                        // Disabling Back, Next and the box stops a second check or an edit while
                        // the first one runs.
                        Wizard.BackButton.Enabled = false;
                        Wizard.NextButton.Enabled = false;
                        textBoxServerUrl.Enabled = false;
                        UpdateMessage(Properties.Resources.ServerSelection_TryingToConnect, false);

                        BeginTryManServer(EndTryManServer, managementServerUri);

                        // Returning false keeps the wizard on this page; advancing is left to Next
                        // once the background check reports.
                        return false;
                    }
                    else
                    {
                        isUrlValid = false;
                    }
                }
                catch (Exception) // URL parsing exception
                {
                    isUrlValid = false;
                }

                // Reached both when validation returns false and when it throws.
                if (!isUrlValid)
                {
                    UpdateMessage(Properties.Resources.ErrorMessage_InvalidUrlText, true);
                }

                return false;
            }
        }

        public IAsyncResult BeginTryManServer(AsyncCallback callback, Uri managementServerAddress)
        {
            BeginTryManServersDelegate op = TryLoginToServer;
            // The delegate is passed as AsyncState so EndTryManServer can recover it and call
            // EndInvoke.
            return op.BeginInvoke(managementServerAddress, callback, op);
        }


        /// <summary>
        /// Runs on the callback thread, not the UI thread, which is why Next marshals itself.
        /// </summary>
        public void EndTryManServer(IAsyncResult asyncResult)
        {
            var op = (BeginTryManServersDelegate)asyncResult.AsyncState;
            var res = op.EndInvoke(asyncResult);

            Next(res);
        }

        private void UpdateMessage(string message, bool isError)
        {
            // labelHeadline serves as the marshalling control because all controls share the UI
            // thread.
            if (this.labelHeadline.InvokeRequired)
            {
                // We're not in the UI thread, so we need to call Invoke
                this.labelHeadline.Invoke(new System.Action(() => UpdateMessage(message, isError)));
                return;
            }

            // The label shifts only when the icon's visibility changes, so repeated errors do not
            // keep moving it. For example, an error moves it from Left 46/Width 540 to 66/520, and
            // clearing moves it back.
            if (errorIcon.Visible != isError)
            {
                errorIcon.Visible = isError;
                labelMessage.Left += isError ? 20 : -20;
                labelMessage.Width += isError ? -20 : 20;
            }

            this.labelMessage.Text = message;

            if (isError)
            {
                // Focus returns to the box so the user can correct the address.
                textBoxServerUrl.Focus();
            }
        }

        private void ShowErrorPage(UIFrameworkErrorException ex)
        {
            if (this.labelHeadline.InvokeRequired)
            {
                // We're not in the UI thread, so we need to call Invoke
                this.labelHeadline.Invoke(new System.Action(() => ShowErrorPage(ex)));
                return;
            }

            ErrorHandler.ShowError(ex);
        }

        private delegate void ShowNextDelegate(bool res);

        private void Next(bool res)
        {
            if (this.labelHeadline.InvokeRequired)
            {
                // We're not in the UI thread, so we need to call Invoke
                ShowNextDelegate snd = Next;
                this.labelHeadline.Invoke(snd, new object[] { res });
                return;
            }

            Wizard.BackButton.Enabled = true;
            Wizard.NextButton.Enabled = true;
            // A locked address stays disabled even after the check re-enables the other controls.
            textBoxServerUrl.Enabled = !_serverUrlLocked;
            // Set before OnButtonNext runs, so any call to OnBeforeContinue during that invocation
            // returns true without starting another check.
            _serverChecked = res;

            if (res && Wizard.OnButtonNext != null)
            {
                Wizard.OnButtonNext.Invoke(Wizard);
            }
        }


        private bool TryLoginToServer(Uri managementServerAddress)
        {
            try
            {
                using (new ShowWaitCursor())
                {
                    ServerHelper helper = new ServerHelper();
                    if (helper.TryGetManagementServerInfo(managementServerAddress, out _managementServerInfo))
                    {
                        if(managementServerAddress.Scheme != _managementServerInfo.IDPAddress.Scheme)
                        {
                            if (_managementServerInfo.IDPAddress.Scheme == Uri.UriSchemeHttp)
                            {
                                throw new ServerHelper.ServerException(Properties.Resources.ErrorMessage_ServerIsRunningUnsecure);
                            }
                            else
                            {
                                throw new ServerHelper.ServerException(Properties.Resources.ErrorMessage_ServerIsRunningSecure);
                            }
                        }

                        // Stored before the login attempt.
                        _managementServerAddress = managementServerAddress;

                        if (ServerHelper.TryLoginToCorporate(managementServerAddress, _managementServerInfo.IDPAddress))
                        {
                            return true;
                        }
                    }
                    // Both a failed info lookup and a failed login end here with the same "not
                    // found" message.
                    throw new ServerHelper.ServerException(Properties.Resources.ServerSelection_ServerNotFound);
                }
            }
            catch (ServerHelper.ServerException e)
            {
                // ServerException messages appear inline on the page, while any other exception
                // goes to the error page.
                UpdateMessage(e.Message, true);
            }
            catch (Exception e)
            {
                ShowErrorPage(new UIFrameworkErrorException(e, true));
            }

            return false;
        }

        private Uri CreateUri(string uriString)
        {
            if (Uri.TryCreate(uriString, UriKind.Absolute, out Uri uri))
            {
                if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    return uri;
                }
            }

            int port = 80;
            int pos = uriString.IndexOf(":");
            if (pos != -1 && int.TryParse(uriString.Split(':')[1], out int tmpPort))
            {
                port = tmpPort;
                uriString = uriString.Remove(pos, uriString.Length - pos);
            }

            UriBuilder builder = new UriBuilder();
            builder.Host = uriString;
            builder.Port = port;
            builder.Scheme = "http";

            try
            {
                return builder.Uri;
            }
            catch (UriFormatException)
            {
            }

            return null;
        }

        public override void ReloadResources(CultureInfo culture)
        {
            base.ReloadResources(culture);
            // Reapplies only the three static labels; labelMessage keeps its current text until
            // the next UpdateMessage.
            LoadResources();
        }
        #endregion
    }
}
