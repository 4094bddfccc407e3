/*
 * Step that adds the URL ACL reservation for a service account on a port, with deletion of the
 * same reservation as its rollback; exceptions from the reservation call propagate out of Action.
 */
using System;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities.Transaction;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Mobile.Helpers.Certificates;
using VideoOS.Mobile.Portable.Utilities.Transaction;
using VideoOS.Utilities.Windows.Http;

namespace VideoOS.Mobile.TrayController.Common.Utilities.TransactionSteps
{
    internal class CreateUrlAclTransactionStep : BaseUrlAclTransactionStep
    {
        /// <summary>
        /// Takes the username before the port, the reverse of the base constructor's order.
        /// </summary>
        public CreateUrlAclTransactionStep(ConnectionType connectionType, string serviceUsername, int port) : base(connectionType, port, serviceUsername)
        {
        }

        public override TransactionResult Action()
        {
            return CreateUrlAclReservation();
        }

        public override TransactionResult Rollback()
        {
          return  DeleteUrlAclReservation();
        }
    }
}
