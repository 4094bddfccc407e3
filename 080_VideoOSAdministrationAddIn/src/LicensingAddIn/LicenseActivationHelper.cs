/*
 * Runs the license tasks of an administration add-in page: importing a license file, saving a
 * license request file, and online activation with optionally stored credentials. The internal
 * entry points first check server read permission on the parent control, then work against the
 * management server through the parent's App. Online activation builds a dialog view model that
 * calls back into this object through ILicenseActivationModel, for example ValidateAndSave,
 * ActivateLicense and DeletePassword. ActivateLicense needs that view model, so
 * PerformOnlineActivation must run first. Successful changes set OnNavigate, and Dispose releases
 * the activation background worker.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Licensing;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Administration.WpfControls.LicenseActivationDialog;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace VideoOS.Administration.AddIn.LicensingAddIn
{
    /// <summary>
    /// Shares its state across calls: the parent control, the current dialog view model, the
    /// activation credentials and the worker bound to that view model.
    /// </summary>
    internal class LicenseActivationHelper : ILicenseActivationModel, IDisposable
    {
        /// <summary>
        /// Serves as owner of every message box and dialog, as the target of cursor changes and
        /// Refresh, and as the source of App for server calls.
        /// </summary>
        private FrameworkUserControl _parent;

        /// <summary>
        /// Mode to Initialize the UI.
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// The member name reaches the dialog view model as a string through Mode.ToString, so
            /// renaming a member changes the string the dialog receives.
            /// </summary>
            ManualActivation,
            EditCredentials
        }

        /// <summary>
        /// Set to true after a license import, a settings save or a credential deletion succeeds;
        /// nothing in this class sets it back to false.
        /// </summary>
        private bool _onNavigate;
        internal bool OnNavigate
        {
            get { return _onNavigate; }
        }
        
        internal LicenseActivationHelper(FrameworkUserControl parent)
        {
            _parent = parent;
        }

        internal void ImportLicense()
        {
            // The permission check runs before the open-file dialog is shown.
            StaticApp.App.CheckServerGenericReadPermission(_parent);
            PerformImportLicense();
        }

        internal void ExportLicense()
        {
            StaticApp.App.CheckServerGenericReadPermission(_parent);
            CreateLicenseRequest();
        }

        internal bool ActivateLicenseOnline(Mode mode, bool enableAutomaticActivation)
        {
            StaticApp.App.CheckServerGenericReadPermission(_parent);
            return PerformOnlineActivation(mode, enableAutomaticActivation);
        }
        
        /// <summary>
        /// Show Online Activation form
        /// </summary>
        private bool PerformOnlineActivation(Mode mode, bool enableAutomaticActivation)
        {
            // Constant, so every return from this method gives false whatever the dialog later
            // does.
            const bool result = false;

            try
            {
                // A null or empty setting means no credentials were stored, which is also the
                // state that DeletePassword leaves behind.
                string activationCredentialsInformation = StaticApp.App.VmoClient.ManagementServer.GetSystemSetting(SupportedSystemSettings.ActivationCredentials);

                //if exist saved user/password
                if (!string.IsNullOrEmpty(activationCredentialsInformation))
                {
                    _activationCredentials = ActivationCredentials.Parse(activationCredentialsInformation);
                    // Stored credentials prefill the dialog, and the caller's automatic activation
                    // flag is passed through.
                    _onlineActivationDialogViewModel = new OnlineActivationDialogViewModel(_parent, this, mode.ToString(), enableAutomaticActivation, _activationCredentials.UserName, _activationCredentials.Password);
                }
                else
                {
                    _activationCredentials = new ActivationCredentials();
                    // With no stored credentials, automatic activation is passed as false no
                    // matter what the caller asked for.
                    _onlineActivationDialogViewModel = new OnlineActivationDialogViewModel(_parent, this, mode.ToString(), false);
                }
                
                // The worker's completion callback is bound to the previous view model, so it is
                // dropped here and ActivateLicense creates a new one for the view model just
                // built.
                if (_backgroundWorker != null)
                {
                    _backgroundWorker.Dispose();
                    _backgroundWorker = null;
                }

                _onlineActivationDialogViewModel.Start();
                return result;
            }
            finally
            {
                // Restores the cursor even if reading the setting, parsing the credentials or
                // starting the dialog throws.
                _parent.Cursor = Cursors.Default;
            }
        }

        private void PerformImportLicense()
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                string licenseXmlFilter = AddInResources.LicenseFilter;
                openFileDialog.Filter = licenseXmlFilter;
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = false;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        _parent.Cursor = Cursors.WaitCursor;

                        // Repaints so the wait cursor shows before the blocking file read and the
                        // server calls.
                        _parent.Refresh();

                        try
                        {
                            byte[] data = null;

                            // read the file
                            using (var fileStream = File.OpenRead(openFileDialog.FileName))
                            {
                                // The buffer is sized once from the stream length, and the loop
                                // below fills it in order.
                                data = new byte[fileStream.Length];
                                int readResult;
                                int pos = 0;
                                do
                                {
                                    // Reads at most 512 bytes at a time. A 1300-byte file gives
                                    // reads of 512, 512 and 276, then a count of 0 that returns 0
                                    // and ends the loop.
                                    readResult = fileStream.Read(data, pos, Math.Min(512, data.Length - pos));
                                    pos += readResult;
                                } while (readResult > 0);
                            }
                            _parent.Refresh();

                            // extract information from SLC
                            var licenseLoader = LicenseFactory.CreateLicenseLoader();
                            // Decodes the raw bytes into a license document. The loader's failures
                            // reach the catch blocks below.
                            var licenseDocument = licenseLoader.ImportLicenseFile(data);

                            var slc = licenseDocument.SoftwareLicenseCode;
                            // SLC must correspond to SLC-format
                            slc = slc.Trim().ToUpperInvariant();
                            // Checks the trimmed, upper-cased SLC against the vendor code and the
                            // server's major and minor version. A failure throws one of the three
                            // licensing exceptions caught first below.
                            Licensing.SLC.Validate(slc, OemResources.Instance.App.VendorCode, StaticApp.App.VmoClient.ManagementServer.ServerVersion.Major, StaticApp.App.VmoClient.ManagementServer.ServerVersion.Minor);

                            // check if the SLC is the same as on server
                            // get the current license information on the server...
                            var licenseInformation = _parent.App.ServerManager.GetLicenseInformation();
                            var parameterDictionary = new System.Collections.Generic.Dictionary<string, string>();
                            // Parses the server's current license XML so its state and SLC can be
                            // compared with the imported file.
                            var licenseInfo = LicenseInformation.FromXml(licenseInformation, parameterDictionary);
                            // ... then compare
                            if (licenseInfo.LicenseState == LicenseState.Valid &&
                                !string.Equals(licenseInfo.Slc, slc, StringComparison.OrdinalIgnoreCase))
                            {
                                // give information that the SLC shows a new license wtih different properties:
                                if (DialogResult.No ==
                                    Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxSLCDifferentFromSLCOnServer, _parent))
                                {
                                    // The user declined, so nothing is applied and OnNavigate is
                                    // left unchanged. The outer finally still restores the cursor.
                                    return;
                                }
                            }

                            // The raw file bytes are sent, not the decoded document, together with
                            // the document's customer and site data.
                            ApplyLicense(data, licenseDocument.CustomerData, licenseDocument.Sites);
                            _onNavigate = true;
                        }
                        catch (VideoOS.Licensing.FormatInvalidException)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxSLCWrongFormat, _parent);
                        }
                        catch (VideoOS.Licensing.ProductCodeInvalidException)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxSLCWrongProduct, _parent);
                        }
                        catch (VideoOS.Licensing.SLCInvalidException)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidSLC, _parent);
                        }
                        catch (VmoException vmoEx)
                        {
                            // Server errors show the server's own message, while LicenseException
                            // and any other exception show fixed resource texts.
                            App.Logger.LogError("Importing license failed. Exception: {0}", vmoEx);
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, vmoEx.Message, _parent);
                        }
                        catch (LicenseException licEx)
                        {
                            App.Logger.LogError("Importing license failed. "+
                                                      " Exception: {0}", licEx);
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.GenericLicenseError, _parent);
                        }
                        catch (Exception ex)
                        {
                            App.Logger.LogError("Importing license failed. Exception: {0}", ex);
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                AddInResources.MsgBoxLicenseApplyError, ex, _parent);
                        }

                        // Runs after success and after any handled error, but not after the early
                        // return above.
                        _parent.Refresh();
                    }
                    finally
                    {
                        _parent.Cursor = Cursors.Default;
                    }
                }
            }
        }

        public void ApplyLicense(byte[] encryptedLicense, string ownerXml, string sitesInformation)
        {
            // Applies and notifies first, then repaints the parent. Callers that must avoid a
            // refresh use ApplyLicenseWithoutRefresh instead.
            ApplyLicenseWithoutRefresh(encryptedLicense, ownerXml, sitesInformation);
            _parent.Refresh();
        }

        // Under some circumstances, locks to the configuration database may not be released, 
        // which makes it impossible to refresh data afterwards. 
        // Therefore the activation of licenses is separated from configuration refresh. 
        public void ApplyLicenseWithoutRefresh(byte[] encryptedLicense, string ownerXml, string sitesInformation)
        {
            // Sends the license to the management server. If this throws, SetLicenseChanged is not
            // called.
            _parent.App.VmoClient.ManagementServer.UpdateLicense(encryptedLicense, ownerXml, sitesInformation);
            DRARIVELLicenseSupplier.SetLicenseChanged();
        }

        private void CreateLicenseRequest()
        {
            try
            {
                _parent.Cursor = Cursors.WaitCursor;
                byte[] licenseRequest = _parent.App.ServerManager.GetLicenseRequestFromConfiguration();
                // Resets the cursor before the SLC lookup and the save dialog. The finally resets
                // it again for the error paths.
                _parent.Cursor = Cursors.Default;

                String systemSlc = GetSystemSLC();

                using (var saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.Filter = AddInResources.LicenseRequestFilter;
                    saveFileDialog.FilterIndex = 0;
                    saveFileDialog.Title = AddInResources.LicenseRequestFileSaveDialogTitle;
                    // Suggests the system's SLC as the default file name.
                    saveFileDialog.FileName = systemSlc;
                    saveFileDialog.RestoreDirectory = false;

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // An empty file name skips writing even after OK.
                        if (saveFileDialog.FileName.Length > 0)
                        {
                            try
                            {
                                // write to file
                                using (FileStream fs = File.Create(saveFileDialog.FileName))
                                {
                                    fs.Write(licenseRequest, 0, licenseRequest.Length);
                                }
                            }
                            catch (IOException ex)
                            {
                                // Only IOException is handled here. Other exceptions propagate
                                // after the finally restores the cursor.
                                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, _parent);
                            }
                        }
                    }
                }
            }
            finally
            {
                _parent.Cursor = Cursors.Default;
            }
        }

        private String GetSystemSLC()
        {
            string slc = String.Empty;

            using (StringReader sr = new StringReader(_parent.App.ServerManager.GetSystemInformationXml()))
            {
                XPathDocument xsl = new XPathDocument(sr);
                // Takes the text of the first SLC element under the SystemInformation root of the
                // server's system information XML.
                slc = xsl.CreateNavigator().SelectSingleNode("SystemInformation/SLC").Value;
            }

            return slc;
        }

        /// <summary>
        /// Save user input entered in the license activation setup dialog
        /// </summary>
        /// <param name="userName">The email address that will be used for each licensing request.</param>
        /// <param name="password">The password for the email address that will be used for each licensing request.</param>
        public bool ValidateAndSave(string userName, string password, bool automaticActivation)
        {
            const bool result = false;

            var activationCredentials = new ActivationCredentials(userName, password);

            try
            {
                // The flag is stored on every call, whether it is on or off.
                _parent.App.VmoClient.ManagementServer.SetSystemSetting(SupportedSystemSettings.EnableAutomaticActivation, automaticActivation.ToString());

                // Save email and password in case of Enabling Automatic Activation
                if (automaticActivation)
                {
                    // Credentials are written only when automatic activation is on. Turning it off
                    // here leaves any stored credentials in place, and DeletePassword is what
                    // clears them.
                    _parent.App.VmoClient.ManagementServer.SetSystemSetting(SupportedSystemSettings.ActivationCredentials, activationCredentials.Xml);
                }

                _parent.Refresh();
                DRARIVELLicenseSupplier.SetLicenseChanged();
                
                _parent.Refresh();
                _onNavigate = true;
                // True means both settings calls succeeded. The false result is reached only after
                // a VmoException is shown to the user.
                return true;
            }
            catch (VmoException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, _parent);
            }

            return result;
        }

        public bool DeletePassword()
        {
            bool result;

            try
            {
                // Turns automatic activation off before clearing the credentials. The empty string
                // makes the next PerformOnlineActivation open the dialog without prefilled
                // credentials and with automatic activation off.
                _parent.App.VmoClient.ManagementServer.SetSystemSetting(SupportedSystemSettings.EnableAutomaticActivation, false.ToString());
                _parent.App.VmoClient.ManagementServer.SetSystemSetting(SupportedSystemSettings.ActivationCredentials, string.Empty);

                _parent.Refresh();
                _onNavigate = true;
                result = true;
            }
            catch (VmoException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, _parent);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Created lazily in ActivateLicense and cleared in PerformOnlineActivation whenever a new
        /// dialog view model is built.
        /// </summary>
        private LicenseActivationBackgroundWorker _backgroundWorker;

        /// <summary>
        /// Set by PerformOnlineActivation. Its WorkerRunWorkerCompleted method receives the result
        /// of each activation run.
        /// </summary>
        private OnlineActivationDialogViewModel _onlineActivationDialogViewModel = null;
        /// <summary>
        /// Holds the stored or just-entered credentials. ActivateLicense replaces it on each call.
        /// </summary>
        private ActivationCredentials _activationCredentials;
        
        /// <summary>
        /// Manual licnese activation
        /// </summary>
        /// <param name="userName">The email address that will be used for the licensing request.</param>
        /// <param name="password">The password for the email address that will be used for the licensing request.</param>
        public void ActivateLicense(string userName, string password)
        {
            _activationCredentials = new ActivationCredentials(userName, password);

            // The worker is created once per dialog model and reused, so its completion callback
            // stays bound to the current dialog model. It needs that model to have been
            // created by PerformOnlineActivation first.
            if (_backgroundWorker == null)
            {
                _backgroundWorker = new LicenseActivationBackgroundWorker(_parent, null, _onlineActivationDialogViewModel.WorkerRunWorkerCompleted);
            }

            // Starts the activation asynchronously and returns at once. The outcome reaches the
            // view model through the callback bound when the worker was created.
            _backgroundWorker.BeginAsyncActivation(_activationCredentials);
        }
        
        /// <summary>
        /// show privacy statement form
        /// </summary>
        public void OpenPrivacyStatement()
        {
            using (var privacyStatementDialog = new PrivacyStatementDialog())
            {
                // The statement comes from the OEM resources as RTF, and the dialog is shown
                // modally over the parent.
                privacyStatementDialog.Rtf = OemResources.Instance.Manager.OnlineActivationPrivacyStatement;
                privacyStatementDialog.ShowDialog(_parent);
            }
        }

        internal static bool SupportOnlineActivation()
        {
            // Online activation is offered only when the OEM resources enable it.
            return OemResources.Instance.Manager.OnlineActivationEnabled;
        }

        private static string GetOnlineActivationCreateUserUrl()
        {
            string url = null;    // Returns null if registry key or value not found

            string applicationKeyPath = OemResources.Instance.Manager.CurrentUserApplicationRegistryPath;
            try
            {
                // Registry.GetValue gives null when the key is missing and the null default when
                // the value is missing. The as cast also turns a non-string value into null.
                url = Registry.GetValue(applicationKeyPath, "OnlineActivationCreateUserUrl", null) as string;
            }
            catch (IOException)
            {
                // Key being deleted or unavailable
            }
            catch (System.Security.SecurityException)
            {
                // User does not have the permissions required to read from the registry key
            }

            // Falls back to the OEM resource URL, then tries to store it under the user's registry
            // path for the next run. Write failures are ignored, so the URL is still returned.
            if (string.IsNullOrEmpty(url))
            {
                // If nothing in registry, read from priority-file. 
                // Optionally save to registry for next time admin starts
                url = OemResources.Instance.Manager.OnlineActivationCreateUserUrl;
                try
                {
                    Registry.SetValue(applicationKeyPath, "OnlineActivationCreateUserUrl", url);
                }
                catch (UnauthorizedAccessException) { }
                catch (System.Security.SecurityException) { }
            }

            return url;
        }
        public void OpenCreateUserLink()
        {
            var url = GetOnlineActivationCreateUserUrl();
            try
            {
                // Opens only absolute http or https URLs. For example, an ftp address or a
                // relative path is not opened and is logged as a warning instead.
                if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(uri.AbsoluteUri);
                    return;
                }
                App.Logger.LogWarning("Online Activation Create User Url is not valid, value is: {0}", url);
            }
            catch (InvalidOperationException)
            {
                // Logs at error level instead of letting the exception reach the caller.
                App.Logger.LogError("Online Activation Create User URL is not valid, the URL instance represents a relative URL, this is not allowed, value is: {0}", url);
            }            
        }

        public void Dispose()
        {
            // Only the worker is disposed here. The dialog view model and the parent control are
            // not.
            if (_backgroundWorker != null)
            {
                _backgroundWorker.Dispose();
            }
        }
    }
}
