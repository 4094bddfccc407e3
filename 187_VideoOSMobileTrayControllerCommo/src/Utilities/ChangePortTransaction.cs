/*
 * Moves a service's HTTP endpoint from an old port to a new one as a chain of reversible steps: it
 * sets the port in server configuration, moves the firewall rule, moves the URL reservation and
 * clears the other scheme's reservation on the new port. When the endpoint is secured it also
 * binds the certificate to the new port and unbinds it from the old one. Each step that succeeds
 * pushes its undo onto a stack, so Rollback reverses the completed steps, latest first. All
 * instances share a static map from firewall port to the transaction that last claimed it, so a
 * transaction closes only firewall rules it owns. A static count of live instances clears that map
 * when the last one is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayIconComm;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Utilities.Certificates;

namespace VideoOS.Mobile.TrayController.Common.Utilities
{
    internal class ChangePortTransaction
    {
        /// <summary>
        /// Guards the shared counter and the port map across every instance.
        /// </summary>
        private static readonly object _locker = new object();
        /// <summary>
        /// Incremented by each constructor and decremented by each Dispose, so it counts live
        /// transactions.
        /// </summary>
        private static int _portTransactionsCount;
        /// <summary>
        /// Maps a firewall port to the transaction that claimed it last. It stays null until the
        /// first claim, which is why every reader checks for null first.
        /// </summary>
        private static Dictionary<int, ChangePortTransaction> _usedFirewallPorts;

        /// <summary>
        /// Chooses the plain or secure namespace format and whether the certificate is loaded and
        /// bound.
        /// </summary>
        private readonly bool _isSecured;

        private readonly int _newPort;
        private readonly int _oldPort;
        private readonly string _serviceName = string.Empty;
        private readonly string _serviceUserName = string.Empty;
        /// <summary>
        /// Last in, first out, so Rollback undoes steps in the reverse of the order Execute ran
        /// them.
        /// </summary>
        private readonly Stack<UndoMethodDelegateType> _undoStack;
        /// <summary>
        /// Null when the endpoint is not secured, or when both the load and the lookup by port
        /// found nothing. Execute checks for null before the binding steps.
        /// </summary>
        private X509Certificate2 _certificate;

        public ChangePortTransaction(string serviceName, int oldPort, int newPort, bool isSecured)
        {
            _undoStack = new Stack<UndoMethodDelegateType>();

            _serviceName = serviceName;
            _oldPort = oldPort;
            _newPort = newPort;
            _isSecured = isSecured;

            // All reservations this transaction creates, checks or deletes are made for this
            // account.
            _serviceUserName = VideoOS.Mobile.Utilities.HttpNamespaceInstaller.GetServiceUserName();

            if (_isSecured)
            {
                // Loaded up front so that Execute can stop before binding if no certificate was
                // found.
                LoadCertificate();
            }
            lock (_locker)
            {
                _portTransactionsCount += 1;
            }

            // Claims the old port only when no transaction has. For example, if two transactions
            // both start from 8081, only the first claims it, so only the first actually closes
            // the firewall rule for 8081.
            if (FirewallPortExists(_oldPort) == false)
            {
                ClaimFirewallPort(_oldPort);
            }
        }

        /// <summary>
        /// Reads the .pfx next to the executing assembly, using the password decrypted from the
        /// registry. If that load returns null, it uses the registry copy instead, which also
        /// writes the file and replaces the password through the out parameter. It then replaces
        /// any store entry carrying the same friendly name. Any exception falls back to the
        /// certificate found for the old port, which can leave the field null.
        /// </summary>
        private void LoadCertificate()
        {
            try
            {
                var pass = TrayRegistryHelper.LoadPassFromRegistry();
                var filePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                const string mobileCertFilename = "Northwind Remote.pfx";
                var tempCertFile = filePath + @"\" + mobileCertFilename;

                // When the fallback runs, its out value overwrites pass, and that value is the one
                // the import below uses.
                _certificate = CertificateUtil.LoadCertFromFile(tempCertFile, pass) ?? CertificateUtil.LoadCertFromRegAndSaveToFile(out pass, tempCertFile);
                _certificate.FriendlyName = "Northwind Remote";

                //Remove an existing certificate if it exists
                try
                {
                    // Failures here are ignored, for example when no such certificate is in the
                    // store.
                    VideoOS.Mobile.Utilities.Certificate.RemoveFromStore(StoreName.My, StoreLocation.LocalMachine, "Northwind Remote");
                }
                catch
                {
                    // ignored
                }

                //Export to file & import to store
                if (!
                    VideoOS.Mobile.Utilities.Certificate.ImportCertificateProcess(
                        tempCertFile, pass))
                {     
                    VideoOS.Mobile.Utilities.Certificate.AddToStore(
                        StoreName.My, StoreLocation.LocalMachine,
                        _certificate);//fallback to normal direct-to-store if the import fails
                }
            }
            catch (Exception)
            {//If load fails for any reason, try to find the cert by our port number
                // This can still yield null, which makes Execute report the missing certificate
                // and skip binding.
                _certificate = CertificateUtil.FindCertificateByPort(_oldPort);
            }
        }

        //------------------------------------------------------------------
        public void Dispose()
        {
            // When the last live transaction is disposed, all port claims are cleared. Resetting
            // to zero keeps extra Dispose calls from driving the count negative.
            lock (_locker)
            {
                _portTransactionsCount -= 1;

                if (_portTransactionsCount < 1)
                {
                    if (_usedFirewallPorts != null)
                    {
                        _usedFirewallPorts.Clear();
                    }
                    _portTransactionsCount = 0;
                }
            }
        }

        //------------------------------------------------------------------
        private void RegisterUndoMethod(UndoMethodDelegateType undoMethodDelegate)
        {
            // Called only after the forward step has returned, so a step that throws leaves no
            // undo for itself.
            _undoStack.Push(undoMethodDelegate);
        }

        //------------------------------------------------------------------
        private void ClaimFirewallPort(int port)
        {
            // The map is created lazily under the lock. An existing owner is overwritten, so the
            // most recent claimant owns the port.
            lock (_locker)
            {
                if (_usedFirewallPorts == null)
                {
                    _usedFirewallPorts = new Dictionary<int, ChangePortTransaction>();
                }

                if (_usedFirewallPorts.Keys.Contains(port))
                {
                    _usedFirewallPorts[port] = this;
                }
                else
                {
                    _usedFirewallPorts.Add(port, this);
                }
            }
        }

        //------------------------------------------------------------------
        private void DisclaimFirewallPort(int port)
        {
            if (_usedFirewallPorts == null)
            {
                return; 
            }

            lock (_locker)
            {
                // Only the recorded owner removes a claim, so a port that another transaction has
                // since claimed stays claimed.
                if (_usedFirewallPorts.Keys.Contains(port) && this == _usedFirewallPorts[port])
                {
                    _usedFirewallPorts.Remove(port);
                }
            }
        }

        //------------------------------------------------------------------
        private bool FirewallPortExists(int port)
        {
            // True when any transaction claims the port, whoever owns it.
            return _usedFirewallPorts != null && _usedFirewallPorts.Keys.Contains(port);
        }

        //------------------------------------------------------------------
        private bool IsOwnFirewallPort(int port)
        {
            // True only when this instance is the recorded owner.
            return _usedFirewallPorts != null && _usedFirewallPorts.Keys.Contains(port) && this == _usedFirewallPorts[port];
        }

        //------------------------------------------------------------------
        public void Execute()
        {
            // Ordering: configuration comes first, then the firewall is closed on the old port and
            // opened on the new one. Next the old reservation is deleted, the other scheme's
            // reservation on the new port is removed, and the new reservation is created. If a
            // step throws, the stack holds exactly the steps that completed.
            DoSetNewPort();
            DoCloseFirewall();
            DoOpenFirewall();
            DoDeleteUrlAclReservation();
            DoDeleteConflictingReservation();
            DoCreateUrlAclReservation();

            if (_isSecured)
            {
                if (_certificate == null)
                {
                    // The check and report come after all the non-certificate steps, so returning
                    // here leaves those changes applied and raises no error.
                    TrayUtil.ReportInfo(Messages.MsgCannotFindCertificate);
                    return;
                }
                // The binding on the new port is made before the one on the old port is removed.
                DoBindCertificate();
                DoUnbindCertificate();
            }
        }

        //------------------------------------------------------------------
        public void Rollback()
        {
            try
            {
                // Pops until the stack is empty and skips null entries. If an undo throws, the
                // remaining entries stay on the stack and the exception propagates.
                while (_undoStack.Count > 0)
                {
                    var undoMethodDelegate = _undoStack.Pop();
                    if (undoMethodDelegate != null)
                    {
                        undoMethodDelegate();
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        //------------------------------------------------------------------
        private void SetNewPort(int newPortValue)
        {
            try
            {
                string errorMessage;
                // Any return code other than Successful becomes a ChangePortException carrying the
                // helper's message. UndoSetNewPort reuses this method with the old port.
                TrayComm.PortChangeReturnCode retValue = ServerConfigHelper.SetNewPortNumber(newPortValue,
                                                                                             _isSecured,
                                                                                             out errorMessage);
                if (retValue != TrayComm.PortChangeReturnCode.Successful)
                {
                    throw new ChangePortException(errorMessage);
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        //------------------------------------------------------------------
        private void CloseFirewall(int oldPortValue)
        {
            var errorMessage = string.Empty;

            // A port that this instance does not own is left open and the method returns without
            // error. The caller still registers UndoCloseFirewall, which reopens and reclaims the
            // port on rollback.
            if (IsOwnFirewallPort(oldPortValue) == false)
            {
                return; 
            }

            if (FirewallChangeHelper.CloseFirewall(new[] { oldPortValue },
                                                          out errorMessage) == false)
            {
                throw new ChangePortException(errorMessage);
            }

            // The claim is released only after the helper reports a successful close.
            DisclaimFirewallPort(oldPortValue);
        }

        //------------------------------------------------------------------
        private void OpenFirewall(int newPortValue)
        {
            var errorMessage = string.Empty;

            // A port that some transaction already claims is treated as open. Ownership moves to
            // this instance and no second rule is added.
            if (FirewallPortExists(newPortValue))
            {
                ClaimFirewallPort(newPortValue);
                return; 
            }

            if (FirewallChangeHelper.OpenFirewall(_serviceName,
                                                        new[] { newPortValue },
                                                        out errorMessage) == false)
            {
                throw new ChangePortException(errorMessage);
            }

            // The port is claimed only after the rule was opened, so a failed open leaves the map
            // unchanged.
            ClaimFirewallPort(newPortValue);
        }

        //------------------------------------------------------------------
        private void BindCertificate(int toPort)
        {
            if (_certificate == null)
            {
                return; 
            }
            
            try
            {
                // Binds the certificate, identified by its hash, for all addresses on the port.
                SetSslCert.BindCertificate(IPAddress.Any.ToString(), toPort, _certificate.GetCertHash());
            }
            catch (Exception exception)
            {
                // A Win32 error matching ERROR_LOGON_SESSION_EXISTS is wrapped as
                // CouldNotBindCertificateException. Any other error is rethrown unchanged.
                if (exception is Win32Exception e && CertificateUtil.ERROR_LOGON_SESSION_EXISTS == e.NativeErrorCode)
                {//Is it already bound ?
                    throw new CouldNotBindCertificateException(exception.Message);
                }
                throw exception;
            }
        }

        //------------------------------------------------------------------
        private void UnbindCertificate(int fromPort)
        {
            if (_certificate == null)
            {
                return; 
            }

            try
            {
                SetSslCert.UnBindCertificate(IPAddress.Any.ToString(), fromPort, _certificate.GetCertHash());
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        //------------------------------------------------------------------
        private void DeleteUrlAclReservation(int port)
        {
            
            string namespaceUrl;
            // The port is substituted into the namespace format that matches this endpoint's own
            // scheme.
            if (_isSecured == false)
            {
                namespaceUrl = string.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpMobileServerNamespace,
                                             port);
            }
            else
            {
                namespaceUrl = string.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpSecureMobileServerNamespace,
                                             port);
            }

            try
            {
                VideoOS.Mobile.Utilities.HttpNamespaceInstaller.DeleteReservationNoThrow(namespaceUrl, _serviceUserName);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        //------------------------------------------------------------------
        private void CreateUrlAclReservation(int port)
        {
            string namespaceUrl;
            if (_isSecured == false)
            {
                namespaceUrl = string.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpMobileServerNamespace,
                                             port);
            }
            else
            {
                namespaceUrl = string.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpSecureMobileServerNamespace,
                                             port);
            }

            try
            {
                // The reservation is set only when it is absent, so running this again does not
                // add a duplicate.
                if (VideoOS.Mobile.Utilities.HttpNamespaceInstaller.CheckReservation(namespaceUrl, _serviceUserName) == false)
                {
                    VideoOS.Mobile.Utilities.HttpNamespaceInstaller.SetReservation(namespaceUrl, _serviceUserName);
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        //------------------------------------------------------------------
        private bool DeleteConflictingReservation(int port)
        {
            string namespaceUrl;
            bool result = false;
            // The format is the reverse of the one in DeleteUrlAclReservation: it targets the
            // other scheme's reservation on the same port. The result is true only when such a
            // reservation existed and deletion was attempted.
            if (_isSecured)
            {
                namespaceUrl = string.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpMobileServerNamespace,
                                             port);
            }
            else
            {
                namespaceUrl = string.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpSecureMobileServerNamespace,
                                             port);
            }

            try
            {
                if (VideoOS.Mobile.Utilities.HttpNamespaceInstaller.CheckReservation(namespaceUrl, _serviceUserName))
                {
                    VideoOS.Mobile.Utilities.HttpNamespaceInstaller.DeleteReservationNoThrow(namespaceUrl, _serviceUserName);
                    result = true;
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }

            return result;
        }

        //------------------------------------------------------------------
        private void UndeleteConflictingReservation(int port)
        {
            string namespaceUrl;
            if (_isSecured)
            {
                namespaceUrl = string.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpMobileServerNamespace,
                                             port);
            }
            else
            {
                namespaceUrl = string.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpSecureMobileServerNamespace,
                                             port);
            }

            try
            {
                // Recreates the other scheme's reservation that DeleteConflictingReservation
                // removed.
                VideoOS.Mobile.Utilities.HttpNamespaceInstaller.SetReservation(namespaceUrl, _serviceUserName);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        //------------------------------------------------------------------
        private void DoSetNewPort()
        {
            SetNewPort(_newPort);
            RegisterUndoMethod(UndoSetNewPort);
        }

        //------------------------------------------------------------------
        private void DoCloseFirewall()
        {
            CloseFirewall(_oldPort);
            RegisterUndoMethod(UndoCloseFirewall);
        }

        //------------------------------------------------------------------
        private void DoOpenFirewall()
        {
            OpenFirewall(_newPort);
            RegisterUndoMethod(UndoOpenFirewall);
        }

        //------------------------------------------------------------------
        private void DoBindCertificate()
        {
            BindCertificate(_newPort);
            RegisterUndoMethod(UndoBindCertificate);
        }

        //------------------------------------------------------------------
        private void DoUnbindCertificate()
        {
            UnbindCertificate(_oldPort);
            RegisterUndoMethod(UndoUnbindCertificate);
        }

        //------------------------------------------------------------------
        private void DoDeleteUrlAclReservation()
        {
            DeleteUrlAclReservation(_oldPort);
            RegisterUndoMethod(UndoDeleteUrlAclReservation);
        }

        //------------------------------------------------------------------
        private void DoCreateUrlAclReservation()
        {
            CreateUrlAclReservation(_newPort);
            RegisterUndoMethod(UndoCreateUrlAclReservation);
        }

        //------------------------------------------------------------------
        private void DoDeleteConflictingReservation()
        {
            // The undo is registered only when something was deleted, so rollback never creates a
            // reservation that did not exist before.
            if (DeleteConflictingReservation(_newPort))
            {
                RegisterUndoMethod(UndoDeleteConflictingReservation);
            }
        }

        //------------------------------------------------------------------
        private void UndoSetNewPort()
        {
            SetNewPort(_oldPort);
        }

        //------------------------------------------------------------------
        private void UndoCloseFirewall()
        {
            // Reopens the old port and claims it again. If another transaction claims it, only
            // ownership is taken.
            OpenFirewall(_oldPort);
        }

        //------------------------------------------------------------------
        private void UndoOpenFirewall()
        {
            // Closes the new port only if this instance still owns it.
            CloseFirewall(_newPort);
        }

        //------------------------------------------------------------------
        private void UndoBindCertificate()
        {
            UnbindCertificate(_newPort);
        }

        //------------------------------------------------------------------
        private void UndoUnbindCertificate()
        {
            BindCertificate(_oldPort);
        }

        //------------------------------------------------------------------
        private void UndoDeleteUrlAclReservation()
        {
            // Mirrors the forward order: the other scheme's reservation on the old port is cleared
            // first, then the own-scheme reservation is recreated there.
            DeleteConflictingReservation(_oldPort);
            CreateUrlAclReservation(_oldPort);
        }

        //------------------------------------------------------------------
        private void UndoCreateUrlAclReservation()
        {
            DeleteUrlAclReservation(_newPort);
        }

        //------------------------------------------------------------------
        private void UndoDeleteConflictingReservation()
        {
            UndeleteConflictingReservation(_newPort);
        }

        //------------------------------------------------------------------
        #region Nested types

        //------------------------------------------------------------------
        private delegate void UndoMethodDelegateType();

        #endregion //Nested types
    }
}
