/*
 * Step that removes the URL ACL reservation for a port as its action and recreates it for the
 * given service account on rollback, so the account name is only needed for rollback.
 */
#nullable enable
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
    internal class DeleteUrlAclTransactionStep : BaseUrlAclTransactionStep
    {

        public DeleteUrlAclTransactionStep(ConnectionType connectionType, string serviceUsername, int port) : base(connectionType, port,serviceUsername)
        {
        }

        public override TransactionResult Action()
        {
            return DeleteUrlAclReservation();
        }

        public override TransactionResult Rollback()
        {
            // Recreation can throw, unlike the delete in Action, which reports Ok regardless.
            return CreateUrlAclReservation();
        }
    }
}
