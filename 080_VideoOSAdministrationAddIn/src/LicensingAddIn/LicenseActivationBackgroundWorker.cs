/*
 * Runs online license activation on a BackgroundWorker and reports back to a parent control
 * through two callbacks. BeginAsyncActivation packs the credentials and starts the worker.
 * WorkerDoWork, on the worker thread, may update the DRARIVEL license request part, then calls the
 * management server's ActivateLicense, polls the returned task until it succeeds or fails, and
 * finally fetches and applies license owner information. Progress text reaches the refresh
 * callback through WorkerProgressChanged, and the filled ActivationReturnValues reach the result
 * callback through WorkerRunWorkerCompleted. The static owner-information helpers query an account
 * service at a configured URL and append an edit link to the customer XML it returns.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web.Services.Protocols;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Globalization;
using CultureHelper = VideoOS.Administration.Client.CultureHelper;

namespace VideoOS.Administration.AddIn.LicensingAddIn
{
    /// <summary>
    /// Performs license activation using a background worker.
    /// </summary>
    public class LicenseActivationBackgroundWorker : IDisposable
    {
        /// <summary>
        /// Holds the most recently started worker; BeginAsyncActivation checks IsBusy on it to keep
        /// two activations from running at once.
        /// </summary>
        private BackgroundWorker _activationBackgroundWorker = null;
        private FrameworkUserControl _parent;
        /// <summary>
        /// Optional and may be null; it receives only the progress text, never the percentage.
        /// </summary>
        private Action<string> _refreshAction;
        /// <summary>
        /// Required; receives the status header, the two description lines and the success flag, in
        /// that order.
        /// </summary>
        private Action<string, string, string, bool> _resultAction;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseActivationBackgroundWorker"/> class.
        /// </summary>
        /// <param name="parent">The parent <see cref="FrameworkUserControl"/>.</param>
        /// <param name="refreshAction">The refresh action.</param>
        /// <param name="resultAction">The result action.</param>
        public LicenseActivationBackgroundWorker(FrameworkUserControl parent, Action<string> refreshAction, Action<string, string, string, bool> resultAction)
        {
            // Only parent and resultAction are checked, because WorkerProgressChanged invokes the
            // refresh callback with a null-conditional call.
            if (null == parent)
            {
                throw new ArgumentNullException("parent");
            }
            if (null == resultAction)
            {
                throw new ArgumentNullException("resultAction");
            }
            _parent = parent;
            _resultAction = resultAction;
            _refreshAction = refreshAction;
        }

        /// <summary>
        /// Begins an asynchronous activation operation on background thread.
        /// </summary>
        /// <param name="activationCredentials">The <see cref="ActivationCredentials"/>.</param>
        public void BeginAsyncActivation(VideoOS.Management.Common.ActivationCredentials activationCredentials)
        {
            if (null == activationCredentials)
            {
                throw new ArgumentNullException("activationCredentials");
            }
            // A request made while an activation is still running is ignored without error;
            // otherwise a fresh worker with its own three handlers is created for the new run.
            if (_activationBackgroundWorker == null || !_activationBackgroundWorker.IsBusy)
            {
                _activationBackgroundWorker = new BackgroundWorker
                {
                    WorkerReportsProgress = true,
                    WorkerSupportsCancellation = true
                };
                _activationBackgroundWorker.DoWork += new DoWorkEventHandler(WorkerDoWork);
                _activationBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(WorkerProgressChanged);
                _activationBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerRunWorkerCompleted);
                // UserInformation is always empty here; only the user name and password come from
                // the credentials. The object travels through RunWorkerAsync and is read back from
                // DoWorkEventArgs.Argument in WorkerDoWork.
                var arguments = new ActivationArguments
                {
                    UserInformation = string.Empty,
                    UserName = activationCredentials.UserName,
                    Password = activationCredentials.Password,
                };
                _activationBackgroundWorker.RunWorkerAsync(arguments);
            }
        }
        
        /// <summary>
        /// Worker background thread operation.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="DoWorkEventArgs"/>.</param>
        protected virtual void WorkerDoWork(object sender, DoWorkEventArgs eventArgs)
        {
            if (null == eventArgs)
            {
                throw new ArgumentNullException("eventArgs");
            }
            // The sender is the worker that raised DoWork, so this cast holds for the handlers
            // wired in BeginAsyncActivation.
            BackgroundWorker worker = (BackgroundWorker)sender;
            ActivationArguments args = (ActivationArguments)eventArgs.Argument;

            // Ensure correct culture is set in new thread
            Thread.CurrentThread.CurrentUICulture = CultureHelper.GetCultureInfoOrDefaultByName(StaticApp.App.Settings.CurrentCultureSpecName);

            // The result object is attached before any work and then filled in place, so every
            // later exit path, success, task failure or a caught exception, leaves its status on
            // the same object.
            var activationResult = new ActivationReturnValues();
            eventArgs.Result = activationResult;

            // The 0 and 50 percent reports carry the same text, and WorkerProgressChanged forwards
            // only that text.
            worker.ReportProgress(0, OnlineActivationResources.ProgressActivateLicense);

            // The DRARIVEL plugin license request part is updated only with GENERIC_WRITE permission; a
            // failure is logged and activation still goes ahead.
            if (StaticApp.App.HasApplicationPermission("GENERIC_WRITE"))
            {
                try
                {
                    StaticApp.App.VmoClient.ManagementServer.UpdateQuadaRoLicenseRequestPart(DRARIVELLicenseSupplier.DrarivelLicenseRequest);
                }
                catch (VmoException exception)
                {
                    App.Logger.LogError("'UpdateQuadaRoLicenseRequestPart' failed. Exception = {0}, Message = {1}", exception.GetType(), exception.Message);
                }
            }

            worker.ReportProgress(50, OnlineActivationResources.ProgressActivateLicense);

            try
            {
                // ActivateLicense returns a handle to a task that runs on the server; the loop
                // below polls that handle instead of blocking on a single call.
                ActivateLicenseTask licenseTask = _parent.App.VmoClient.ManagementServer.ActivateLicense(args.UserName, args.Password);

                // Re-reads Status every 500 ms after a Refresh until it is Succeeded or Failed;
                // any other status keeps looping. For example, a task that finishes after about
                // two seconds is seen done after roughly four refresh rounds.
                while (true)
                {
                    if (licenseTask.Status == AsyncTaskStatus.Succeeded)
                    {
                        activationResult.Success = true;
                        activationResult.StatusHeader = OnlineActivationResources.StatusSuccessHeader;
                        activationResult.StatusDescription1 = OnlineActivationResources.StatusSuccessDescription1;
                        activationResult.StatusDescription2 = OnlineActivationResources.StatusSuccessDescription2;
                        break;
                    }
                    if (licenseTask.Status == AsyncTaskStatus.Failed)
                    {
                        activationResult.Success = false;
                        activationResult.StatusHeader = OnlineActivationResources.StatusFailedHeader;
                        activationResult.StatusDescription1 = OnlineActivationResources.StatusCreateLicenseFailedDescription1;
                        // On failure the second description line carries the server's own error
                        // text instead of a fixed resource string.
                        activationResult.StatusDescription2 = licenseTask.ErrorResult.ErrorText;
                        break;
                    }
                    Thread.Sleep(500);
                    licenseTask.Refresh();
                }
                // Cleanup runs after either outcome, and owner information is fetched even when
                // activation failed.
                licenseTask.Cleanup();

                // An exception from this step, such as InvalidOemResourceException for an unusable
                // service URL, falls into the catch blocks below and overwrites the result with a
                // failure even after a successful activation.
                GetAndUpdateLicenseOwnerInformation();
            }
            catch (VmoException exception)
            {
                // All three catch blocks record the same failure header and first line, use the
                // exception message as the second line, and log the whole exception.
                activationResult.Success = false;
                activationResult.StatusHeader = OnlineActivationResources.StatusFailedHeader;
                activationResult.StatusDescription1 = OnlineActivationResources.StatusCreateLicenseFailedDescription1;
                activationResult.StatusDescription2 = exception.Message;
                App.Logger.LogError("Unable to activate license: Exception: {0}", exception);
            }
            catch (InvalidOemResourceException exception)
            {
                activationResult.Success = false;
                activationResult.StatusHeader = OnlineActivationResources.StatusFailedHeader;
                activationResult.StatusDescription1 = OnlineActivationResources.StatusCreateLicenseFailedDescription1;
                activationResult.StatusDescription2 = exception.Message;
                App.Logger.LogError("Unable to activate license: Exception: {0}", exception);
            }
            catch (TargetInvocationException exception)
            {
                activationResult.Success = false;
                activationResult.StatusHeader = OnlineActivationResources.StatusFailedHeader;
                activationResult.StatusDescription1 = OnlineActivationResources.StatusCreateLicenseFailedDescription1;
                activationResult.StatusDescription2 = exception.Message;
                App.Logger.LogError("Unable to activate license: Exception: {0}", exception);
            }
        }

        /// <summary>
        /// Reads the license information XML from the server, parses it to get the encrypted SLC,
        /// asks the owner service for customer XML keyed by that SLC, and applies it only when
        /// something came back.
        /// </summary>
        private void GetAndUpdateLicenseOwnerInformation()
        {
            var slcInformation = _parent.App.ServerManager.GetLicenseInformation();

            // Maps display-name keys to resource strings; FromXml takes this map together with the
            // XML, but only EncryptedSlc is used from the parsed result.
            var licenseDisplayNames = new System.Collections.Generic.Dictionary<string, string>
            {
                { LicenseDisplayNameKeys.ApplicationNameKey("SmartWall"), OemResources.Instance.VideoWall.ApplicationName },
                { LicenseDisplayNameKeys.SLCKey("SmartWall"), LicenseResources.SLCHeaderLabel },
            };

            var encryptedSlc = LicenseInformation.FromXml(slcInformation, licenseDisplayNames).EncryptedSlc;
            var licenseOwnerInformation = UpdateLicenseOwnerInformation(encryptedSlc);
            // An empty string means the lookup failed or the reply had no Customer root, and then
            // nothing is applied.
            if (!string.IsNullOrEmpty(licenseOwnerInformation))
            {
                using (LicenseActivationHelper licenseImporter = new LicenseActivationHelper(_parent))
                {
                    // Only apply license information
                    licenseImporter.ApplyLicenseWithoutRefresh(new byte[0], licenseOwnerInformation, null);
                }
            }
        }

        /// <summary>
        /// Gets the license owner information.
        /// </summary>
        /// <param name="encryptedSlc">The encrypted SLC.</param>
        /// <param name="customerXml">The retrieved customer Xml.</param>
        /// <param name="link">The retrieved link.</param>
        public static bool GetLicenseOwnerInformation(string encryptedSlc, ref string customerXml, ref string link)
        {
            // The service URL must parse as an absolute http or https URI; a relative path or an
            // ftp URL, for example, raises InvalidOemResourceException naming the
            // ManagerOwnerInformationUrl resource.
            if (!Uri.TryCreate(AccountInformationHelper.GetOwnerInformationServiceUrl(), UriKind.Absolute, out Uri infoUri)
                || !(infoUri.Scheme == Uri.UriSchemeHttp || infoUri.Scheme == Uri.UriSchemeHttps))
            {
                throw new InvalidOemResourceException(string.Format(CultureInfo.CurrentCulture, OnlineActivationResources.InvalidOemResourceException, "ManagerOwnerInformationUrl"));
            }

            // The helper is built from the encrypted SLC and the checked URI, and the wait cursor
            // is held across both service calls.
            using (AccountInformationHelper accountInformationHelper = new AccountInformationHelper(encryptedSlc, infoUri))
            {
                using (WaitCursor suspplyCursor = new WaitCursor())
                {
                    try
                    {
                        // The customer XML is fetched first, then the edit URL. A failure in
                        // either resets both ref values to null and returns false, so a caller
                        // never gets one value without the other. Web and SOAP failures are not
                        // logged; only InvalidOperationException is logged, and other exception
                        // types reach the caller.
                        customerXml = accountInformationHelper.RetrieveAccountInformation();
                        link = accountInformationHelper.RetrieveAccountInformationEditUrl();
                    }
                    catch (WebException)
                    {
                        customerXml = null;
                        link = null;
                        return false;
                    }
                    catch (SoapException)
                    {
                        customerXml = null;
                        link = null;
                        return false;
                    }
                    catch (InvalidOperationException exception)
                    {
                        App.Logger.LogError("'GetLicenseOwnerInformation' failed. Exception = {0}, Message = {1}", exception.GetType(), exception.Message);
                        customerXml = null;
                        link = null;
                        return false;
                    }
                }
            }
            // Reached only when both values were retrieved.
            return true;
        }

        /// <summary>
        /// Updates the license owner information with retrieved link.
        /// </summary>
        /// <param name="encryptedSystemSlc">The encrypted SLC.</param>
        /// <returns></returns>
        public static string UpdateLicenseOwnerInformation(string encryptedSystemSlc)
        {
            // Both start empty and are overwritten through the ref parameters by
            // GetLicenseOwnerInformation.
            var customerXml = string.Empty;
            var link = string.Empty;
            // Example: a reply of <Customer><Name>N</Name></Customer> with link L becomes
            // <Customer><Name>N</Name><EditOwnerLink>L</EditOwnerLink></Customer>.
            // SelectSingleNode("Customer") on the document matches only a root element named
            // Customer; any other root gives an empty string.
            if (true == GetLicenseOwnerInformation(encryptedSystemSlc, ref customerXml, ref link))
            {
                // Add the link to the customer XML.
                XmlDocument document = new XmlDocument();
                document.LoadXml(customerXml);
                XmlElement element = document.CreateElement("EditOwnerLink");
                element.InnerText = link;

                XmlNode customerNode = document.SelectSingleNode("Customer");
                if (null != customerNode)
                {
                    customerNode.AppendChild(element);
                    return customerNode.OuterXml;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the additional activation information XML.
        /// </summary>
        protected string BuildAdditionalActivationInformationXml()
        {
            // Keeps only the first element of the system information XML and wraps it in a
            // standalone AcquireLicenseDetails document.
            string systemInformationXml = _parent.App.ServerManager.GetSystemInformationXml();

            // Get the first element node
            using (StringReader sr = new StringReader(systemInformationXml))
            {
                using (XmlReader reader = XmlReader.Create(sr))
                {
                    while (reader.Read())
                    {
                        // Stops at the first element start, so an XML declaration or a leading
                        // comment is skipped; ReadOuterXml then takes that element together with
                        // all its children.
                        if (reader.NodeType == XmlNodeType.Element)
                            break;
                    }
                    systemInformationXml = reader.ReadOuterXml();
                    reader.Close();
                }
            }

            StringBuilder buffer = new StringBuilder(1024);
            using (XmlTextWriter writer = new XmlTextWriter(new StringWriter(buffer, CultureInfo.InvariantCulture)))
            {
                // Example: <?xml version="1.0"?><System>...</System> comes out as <?xml
                // version="1.0" encoding="utf-16"
                // standalone="yes"?><AcquireLicenseDetails><System>...</System></AcquireLicenseDetails>.
                // WriteRaw does not escape its input, so the fragment is inserted as is.
                writer.WriteStartDocument(true);
                writer.WriteStartElement("AcquireLicenseDetails");
                writer.WriteRaw(systemInformationXml);
                writer.WriteEndElement(); // AcquireLicenseDetails
                writer.WriteEndDocument();
                writer.Close();
            }
            return buffer.ToString();
        }

        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises this event through the synchronization context captured by
            // RunWorkerAsync, so for a worker started on the UI thread the callback runs there.
            // UserState is the progress string passed to ReportProgress.
            _refreshAction?.Invoke((string)e.UserState);
        }

        /// <summary>
        /// Handles the <see cref="E:System.ComponentModel.BackgroundWorker.RunWorkerCompleted"/> event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.ComponentModel.RunWorkerCompletedEventArgs"/> that contains the event data.</param>
        protected virtual void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Without a result object nothing is reported to the result callback.
            if (null == e || null == e.Result)
            {
                return;
            }
            var activationResult = (ActivationReturnValues)e.Result;
            // The argument order matches the Action signature given to the constructor: header,
            // first description, second description, success.
            _resultAction.Invoke(activationResult.StatusHeader, activationResult.StatusDescription1, activationResult.StatusDescription2, activationResult.Success);
        }

        #region IDisposable Implementation

        /// <summary>
        /// Internal Dispose implementation.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected Dispose to clean unmanaged or managed objects.
        /// </summary>
        /// <param name="disposing">True if disposing, false otherwise.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the worker is owned and disposed here; the parent control and the callbacks are
            // left alone.
            if (disposing && _activationBackgroundWorker != null)
            {
                _activationBackgroundWorker.Dispose();
            }
        }
        #endregion

        #region Nested type: ActivationArguments

        /// <summary>
        /// Used to hold activation arguments.
        /// </summary>
        protected sealed class ActivationArguments
        {
            /// <summary>
            /// Carries the user name and password from the calling thread to WorkerDoWork through
            /// the worker's argument.
            /// </summary>
            public string UserInformation { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; }
        }

        #endregion

        #region Nested type: ActivationReturnValues

        /// <summary>
        /// Used to hold activation return values.
        /// </summary>
        protected sealed class ActivationReturnValues
        {
            /// <summary>
            /// The strings default to empty and Success defaults to false, so a result that is
            /// never filled reports empty text and a failure, not null.
            /// </summary>
            private string _statusHeader = string.Empty;
            private string _statusDescription1 = string.Empty;
            private string _statusDescription2 = string.Empty;

            public bool Success { get; set; }

            public string StatusHeader
            {
                get { return _statusHeader; }
                set { _statusHeader = value; }
            }

            public string StatusDescription1
            {
                get { return _statusDescription1; }
                set { _statusDescription1 = value; }
            }

            public string StatusDescription2
            {
                get { return _statusDescription2; }
                set { _statusDescription2 = value; }
            }
        }
        #endregion
    }
}
