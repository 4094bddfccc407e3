/*
 * Moves the mobile service from one port to another as a reversible sequence: the service is told
 * its new port, the firewall opening moves, the HTTP URL reservation moves, and in secured mode
 * the SSL certificate binding moves. Each Do step runs its action and then pushes a matching undo
 * delegate, so Rollback replays the undos newest first for the steps that completed. A static map
 * shared by all live transactions records which transaction owns the firewall opening for each
 * port, and that ownership decides whether a port is really closed or opened. A static count of
 * live transactions clears that map when the last one is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using VideoOS.Mobile.TrayController.Resources;
using VideoOS.Mobile.TrayController.TrayIconClient;
using VideoOS.Mobile.TrayIconComm;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Utilities.Certificates;

namespace VideoOS.Mobile.TrayController.Utilities
{
    /// <summary>
    /// Thrown when the service or the firewall helper reports a failed port change; the message
    /// carries the text they returned.
    /// </summary>
    internal class ChangePortException : Exception
    {
        public ChangePortException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Raised by BindCertificate only for the one Win32 error code it singles out; other bind
    /// failures keep their own type.
    /// </summary>
    internal class CouldNotBindCertificateException : Exception
    {
        public CouldNotBindCertificateException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Dispose does not undo any step; it only lowers the shared live-transaction count, so
    /// Rollback has to be called separately after a failed Execute.
    /// </summary>
    internal class ChangePortTransaction
    {
        private delegate void UndoMethodDelegateType();
        /// <summary>
        /// Guards PortTransactionsCount and UsedFirewallPorts, which are shared by every instance.
        /// </summary>
        private static Object Locker = new Object();
        private static int PortTransactionsCount = 0;
        /// <summary>
        /// Maps a port to the transaction that owns its firewall opening; it is created on the
        /// first claim and emptied when the live count reaches zero.
        /// </summary>
        private static Dictionary<int, ChangePortTransaction> UsedFirewallPorts = null;

        private TrayIconServiceClient _wcfClient;
        /// <summary>
        /// Holds undo delegates in the order their steps succeeded; popping runs them in reverse.
        /// </summary>
        private Stack<UndoMethodDelegateType> _undoStack;
        private int _oldPort;
        private int _newPort;
        private bool _isSecured;
        private X509Certificate2 _certificate = null;

        string _serviceName = string.Empty;
        string _serviceUserName = string.Empty;

        private readonly string WEB_CLIENT_SHORTCUT_NAME = "MeltaLio Web client.url";
        private readonly string START_MENU_COMPANY_FOLDER = @"Programs\Contoso";

        #region Public methods

        /// <summary>
        /// Reads the service account name used for URL reservations, loads the certificate only in
        /// secured mode, and counts this transaction as live. It then claims the old port's
        /// firewall opening unless some transaction already holds it, which is what later lets
        /// CloseFirewall actually close that port.
        /// </summary>
        public ChangePortTransaction(TrayIconServiceClient wcfClient, string serviceName, int oldPort, int newPort, bool isSecured)
        {
            _undoStack = new Stack<UndoMethodDelegateType>();
            _wcfClient = wcfClient;
            _serviceName = serviceName;
            _oldPort = oldPort;
            _newPort = newPort;
            _isSecured = isSecured;
            _serviceUserName = VideoOS.Mobile.Utilities.HttpNamespaceInstaller.GetServiceUserName();
            if (_isSecured)
                LoadCertificate();

            lock (Locker)
            {
                PortTransactionsCount++;
            }

            if (!FirewallPortExists(_oldPort))
                ClaimFirewallPort(_oldPort);
        }

        /// <summary>
        /// Loads the PFX beside the executing assembly with the registry-stored password, keeps its
        /// key in the machine store, and replaces any LocalMachine My entry with the same friendly
        /// name. Any failure falls back to the certificate found for the old port, which may leave
        /// _certificate null.
        /// </summary>
        private void LoadCertificate()
        {
            try
            {
                string certPassword = RegistryHelper.LoadPassFromRegistry();
                string exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string pathtoPfxFile = exeDir + @"\Contoso Mobile.pfx";
                _certificate = new X509Certificate2(pathtoPfxFile, certPassword, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);
                _certificate.FriendlyName = "Contoso Mobile";
                // Removal is best effort, so a missing entry cannot stop the add below.
                try
                {
                    Certificate.RemoveFromStore(StoreName.My, StoreLocation.LocalMachine, "Contoso Mobile");
                }
                catch { }

                Certificate.AddToStore(StoreName.My, StoreLocation.LocalMachine, _certificate);
            }
            catch (Exception)
            {
                _certificate = CertificateUtil.FindCertificateByPort(_oldPort);
            }

        }

        /// <summary>
        /// Decrements the live count; the last transaction clears the whole port map so ownership
        /// records do not outlive their transactions. Resetting to zero also covers a count pushed
        /// below zero by extra Dispose calls.
        /// </summary>
        public void Dispose()
        {
            lock (Locker)
            {
                PortTransactionsCount--;
                if (PortTransactionsCount < 1)
                {
                    if (UsedFirewallPorts != null)
                        UsedFirewallPorts.Clear();

                    PortTransactionsCount = 0;
                }
            }
        }

        #endregion Public methods

        #region Private methods

        private void RegisterUndoMethod(UndoMethodDelegateType undoMethodDelegate)
        {
            _undoStack.Push(undoMethodDelegate);
        }

        private void ClaimFirewallPort(int port)
        {
            lock (Locker)
            {
                if (UsedFirewallPorts == null)
                    UsedFirewallPorts = new Dictionary<int, ChangePortTransaction>();

                // Claiming a port that is already tracked transfers its ownership to this
                // transaction.
                if (UsedFirewallPorts.Keys.Contains(port))
                    UsedFirewallPorts[port] = this;
                else
                    UsedFirewallPorts.Add(port, this);
            }
        }

        private void DisclaimFirewallPort(int port)
        {
            if (UsedFirewallPorts == null) return;

            lock (Locker)
            {
                // Only the owner can release a port, so one transaction cannot drop another's
                // claim.
                if ((UsedFirewallPorts.Keys.Contains(port)) && (this == UsedFirewallPorts[port]))
                    UsedFirewallPorts.Remove(port);
            }
        }

        private bool FirewallPortExists(int port)
        {
            return ((UsedFirewallPorts != null) && (UsedFirewallPorts.Keys.Contains(port)));
        }

        private bool IsOwnFirewallPort(int port)
        {
            return (UsedFirewallPorts != null) && (UsedFirewallPorts.Keys.Contains(port)) && (this == UsedFirewallPorts[port]);
        }

        /// <summary>
        /// Runs the steps in a fixed order, and each registers its undo only after it succeeds, so
        /// an exception leaves the stack holding exactly the completed steps. The new certificate
        /// binding is made before the old one is removed. In secured mode with no certificate, the
        /// port, firewall and reservation changes stay in place and only an info message is shown.
        /// </summary>
        public void Execute()
        {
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
                    TrayUtil.ReportInfo(Messages.MsgCannotFindCertificate);
                    return;
                }
                DoBindCertificate();
                DoUnbindCertificate();
            }
        }

        /// <summary>
        /// Pops and runs undos newest first. An undo that throws stops the loop and propagates,
        /// leaving the older undos on the stack, so a second Rollback call resumes with them.
        /// </summary>
        public void Rollback()
        {
            try
            {
                while (_undoStack.Count > 0)
                {
                    UndoMethodDelegateType undoMethod = _undoStack.Pop();
                    if (undoMethod != null)
                        undoMethod();
                }
            }
            catch (Exception idercantCare)
            {
                throw idercantCare;
            }
        }

        private void SetNewPort(int newPortValue)
        {
            try
            {
                string resultMsg = string.Empty;
                // The service answers with a return code and a message; any code other than
                // Succeeded becomes a ChangePortException carrying that message.
                TrayComm.PortChangeReturnCode result = _wcfClient.SetNewPortNumber(out resultMsg, newPortValue, _isSecured);
                if (result != TrayComm.PortChangeReturnCode.Succeeded)
                    throw new ChangePortException(resultMsg);
            }
            catch (Exception idiotCare)
            {
                throw idiotCare;
            }
        }

        private void CloseFirewall(int oldPortValue)
        {
            string _outputMsg = string.Empty;

            // A port this transaction does not own stays open. Example: while another live
            // transaction owns 8082, a change from 8082 to 8083 skips closing 8082.
            if (!IsOwnFirewallPort(oldPortValue)) return;

            if (!FirewallChangeHelper.CloseFirewall(new int[] { oldPortValue }, out _outputMsg))
                throw new ChangePortException(_outputMsg);
            DisclaimFirewallPort(oldPortValue); // not in undo because we don't want to reopen it anyway
        }

        private void OpenFirewall(int newPortValue)
        {
            string _outputMsg = string.Empty;

            if (FirewallPortExists(newPortValue)) // Don't touch if already opened
            {
                // Ownership still moves to this transaction, so its later close or undo can act on
                // the port.
                ClaimFirewallPort(newPortValue);
                return;
            }

            if (!FirewallChangeHelper.OpenFirewall(_serviceName, new int[] { newPortValue }, out _outputMsg))
                throw new ChangePortException(_outputMsg);
            ClaimFirewallPort(newPortValue);
        }

        private void BindCertificate(int toPort)
        {
            // Without a certificate both bind and unbind do nothing, which makes their undos do
            // nothing as well.
            if (_certificate == null)
                return;

            try
            {
                SetSslCert.BindCertificate(System.Net.IPAddress.Any.ToString(), toPort, _certificate.GetCertHash());
            }
            catch (Exception exception)
            {
                // That one native error is wrapped as CouldNotBindCertificateException so callers
                // can tell it apart; other failures are rethrown with their type unchanged.
                if ((exception is Win32Exception) && (CertificateUtil.ERROR_LOGON_SESSION_EXISTS == ((Win32Exception)exception).NativeErrorCode))
                    throw new CouldNotBindCertificateException(exception.Message);
                else
                    throw exception;
            }
        }

        private void UnbindCertificate(int fromPort)
        {
            if (_certificate == null)
                return;
            try
            {
                SetSslCert.UnBindCertificate(System.Net.IPAddress.Any.ToString(), fromPort, _certificate.GetCertHash());
            }
            catch (Exception idontCare)
            {
                throw idontCare;
            }
        }

        /// <summary>
        /// Picks the plain or secure namespace template according to _isSecured, fills in the port,
        /// and removes that reservation for the service account through the no-throw delete.
        /// </summary>
        private void DeleteUrlAclReservation(int port)
        {
            string namespaceToRemove;
            if (!_isSecured)
            {
                namespaceToRemove = String.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpMobileServerNamespace, port.ToString());
            }
            else
            {
                namespaceToRemove = String.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpSecureMobileServerNamespace, port.ToString());
            }
            try
            {
                VideoOS.Mobile.Utilities.HttpNamespaceInstaller.DeleteReservationNoThrow(namespaceToRemove, _serviceUserName);
            }
            catch (Exception ohWell)
            {
                throw ohWell;
            }
        }

        private void CreateUrlAclReservation(int port)
        {
            string namespaceToAdd;
            if (!_isSecured)
            {
                namespaceToAdd = String.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpMobileServerNamespace, port.ToString());
            }
            else
            {
                namespaceToAdd = String.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpSecureMobileServerNamespace, port.ToString());
            }
            try
            {
                // Reserves only when the namespace is not already reserved for the account, so a
                // repeated run does not add it twice.
                if (!VideoOS.Mobile.Utilities.HttpNamespaceInstaller.CheckReservation(namespaceToAdd, _serviceUserName))
                    VideoOS.Mobile.Utilities.HttpNamespaceInstaller.SetReservation(namespaceToAdd, _serviceUserName);
            }
            catch (Exception orThat)
            {
                throw orThat;
            }
        }

        /// <summary>
        /// Checks the scheme opposite to _isSecured: a secured change looks for a plain reservation
        /// on the port, and a plain change looks for a secure one. Returns true only when one
        /// existed and was deleted, which tells the Do step to register an undo.
        /// </summary>
        private bool DeleteConflictingReservation(int port)
        {
            string namespaceToCheck;
            bool retVal = false;
            if (_isSecured)
            {
                namespaceToCheck = String.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpMobileServerNamespace, port.ToString());
            }
            else
            {
                namespaceToCheck = String.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpSecureMobileServerNamespace, port.ToString());
            }
            try
            {
                if (VideoOS.Mobile.Utilities.HttpNamespaceInstaller.CheckReservation(namespaceToCheck, _serviceUserName))
                {
                    VideoOS.Mobile.Utilities.HttpNamespaceInstaller.DeleteReservationNoThrow(namespaceToCheck, _serviceUserName);
                    retVal = true;
                }
            }
            catch (Exception idontCare)
            {
                throw idontCare;
            }
            return retVal;
        }

        /// <summary>
        /// Restores the opposite-scheme reservation that DeleteConflictingReservation removed from
        /// the port.
        /// </summary>
        private void UndeleteConflictingReservation(int port)
        {
            string namespaceToUndelete;
            if (_isSecured)
            {
                namespaceToUndelete = String.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpMobileServerNamespace, port.ToString());
            }
            else
            {
                namespaceToUndelete = String.Format(VideoOS.Mobile.Utilities.HttpNamespaceInstaller.HttpSecureMobileServerNamespace, port.ToString());
            }
            try
            {
                VideoOS.Mobile.Utilities.HttpNamespaceInstaller.SetReservation(namespaceToUndelete, _serviceUserName);
            }
            catch (Exception idontCare)
            {
                throw idontCare;
            }
        }

        #endregion Private methods

        #region Do methods

        private void DoSetNewPort()
        {
            SetNewPort(_newPort);
            RegisterUndoMethod(UndoSetNewPort);
        }

        private void DoCloseFirewall()
        {
            CloseFirewall(_oldPort);
            RegisterUndoMethod(UndoCloseFirewall);
        }

        private void DoOpenFirewall()
        {
            OpenFirewall(_newPort);
            RegisterUndoMethod(UndoOpenFirewall);
        }

        private void DoBindCertificate()
        {
            BindCertificate(_newPort);
            RegisterUndoMethod(UndoBindCertificate);
        }

        private void DoUnbindCertificate()
        {
            UnbindCertificate(_oldPort);
            RegisterUndoMethod(UndoUnbindCertificate);
        }

        private void DoDeleteUrlAclReservation()
        {
            DeleteUrlAclReservation(_oldPort);
            RegisterUndoMethod(UndoDeleteUrlAclReservation);
        }

        private void DoCreateUrlAclReservation()
        {
            CreateUrlAclReservation(_newPort);
            RegisterUndoMethod(UndoCreateUrlAclReservation);
        }

        /// <summary>
        /// The undo is registered only when a reservation was really removed, so a rollback never
        /// creates one that did not exist before.
        /// </summary>
        private void DoDeleteConflictingReservation()
        {
            if (DeleteConflictingReservation(_newPort))
            {
                RegisterUndoMethod(UndoDeleteConflictingReservation);
            }
        }

        #endregion Do methods

        #region Undo methods

        private void UndoSetNewPort()
        {
            SetNewPort(_oldPort);
        }

        /// <summary>
        /// Reopening the old port goes through OpenFirewall, which only reclaims ownership if the
        /// port is still tracked.
        /// </summary>
        private void UndoCloseFirewall()
        {
            OpenFirewall(_oldPort);
        }

        private void UndoOpenFirewall()
        {
            CloseFirewall(_newPort);
        }

        /// <summary>
        /// Removes the binding on the new port; UndoUnbindCertificate restores the one on the old
        /// port.
        /// </summary>
        private void UndoBindCertificate()
        {
            UnbindCertificate(_newPort);
        }

        private void UndoUnbindCertificate()
        {
            BindCertificate(_oldPort);
        }

        /// <summary>
        /// Before recreating this scheme's reservation on the old port, any opposite-scheme
        /// reservation there is removed, as the forward path does for the new port.
        /// </summary>
        private void UndoDeleteUrlAclReservation()
        {
            DeleteConflictingReservation(_oldPort);
            CreateUrlAclReservation(_oldPort);
        }

        private void UndoCreateUrlAclReservation()
        {
            DeleteUrlAclReservation(_newPort);
        }

        private void UndoDeleteConflictingReservation()
        {
            UndeleteConflictingReservation(_newPort);
        }

        #endregion Undo methods
    }
}
