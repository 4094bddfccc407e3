/*
 * Shared base for steps that add or remove an HTTP namespace reservation for a scheme and port on
 * behalf of a service account; subclasses use CreateUrlAclReservation and DeleteUrlAclReservation
 * as Action and Rollback in opposite pairings.
 */
#nullable enable
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities.Transaction;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using System;
using VideoOS.Mobile.Helpers.Certificates;
using VideoOS.Mobile.Portable.Utilities.Transaction;
using VideoOS.Utilities.Windows.Http;

namespace VideoOS.Mobile.TrayController.Common.Utilities.TransactionSteps
{
    internal class BaseUrlAclTransactionStep : BaseTransactionStep
    {
        private string _scheme;

        private ushort _port;

        private string _serviceUsername;

        public BaseUrlAclTransactionStep(ConnectionType connectionType, int port, string serviceUsername)
            : base(true)
        {
            // Only ConnectionType.Http yields "http"; every other connection type, including
            // HttpSecured, yields "https".
            _scheme = connectionType == ConnectionType.Http ? Uri.UriSchemeHttp : Uri.UriSchemeHttps;
            // Ports 0 to 65535 pass unchanged; the cast keeps only the low 16 bits of larger
            // values.
            _port = (ushort)port;
            _serviceUsername = serviceUsername;

        }

        protected TransactionResult CreateUrlAclReservation()
        {
            try
            {
                HttpNamespaceInstaller.SetReservation(_scheme, _port, _serviceUsername);
            }
            catch (Exception)
            {
                //Throw exception to stop whole transaction
                //In case of exception UrlAcl and port will be unbound
                throw;
            }
            return TransactionResult.Ok;
        }

        protected TransactionResult DeleteUrlAclReservation()
        {
            // The delete call takes no account name and its outcome is not checked; the step
            // reports Ok regardless.
            HttpNamespaceInstaller.DeleteReservationNoThrow(_scheme, _port);
            return TransactionResult.Ok;
        }
    }
}
