/*
 * Firewall steps for a port change: a shared base opens or closes one port through
 * FirewallChangeHelper, and the open and close steps are mirror images, each using the other's
 * operation as its rollback. Failures surface as ChangePortException carrying the helper's error
 * text instead of a failed TransactionResult.
 */
using System;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities.Transaction;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Mobile.Portable.Utilities.Transaction;

namespace VideoOS.Mobile.TrayController.Common.Utilities.TransactionSteps
{
    internal class ChangePortException:Exception
    {
        public ChangePortException(string message):base(message){}
    }
    

   

    internal class BaseFirewallTransactionStep:BaseTransactionStep
    {
        private int _port;
        private string _serviceName;

        public BaseFirewallTransactionStep(int port, string serviceName) : base(true)
        {
            _port = port;
            _serviceName = serviceName;
        }

        protected TransactionResult OpenFirewall()
        {
            
            // Opening needs the service name as well as the port, while closing needs only the
            // port; the port goes in as a one-element array.
            if (!FirewallChangeHelper.OpenFirewall(_serviceName,
                new[] {_port}, out var errorText))
            {
                // Throwing is the only way these methods report failure; TransactionResult.Ok is
                // the only value they return.
                throw new ChangePortException(errorText);
            }

            return TransactionResult.Ok;
        }

        protected TransactionResult CloseFirewall()
        {
            if (!FirewallChangeHelper.CloseFirewall(new[] {_port}, out var errorText))
            {
                throw new ChangePortException(errorText);
            }

            return TransactionResult.Ok;
        }
    }

    internal class OpenFirewallTransactionStep : BaseFirewallTransactionStep
    {
        public OpenFirewallTransactionStep(int port, string serviceName) : base(port, serviceName)
        {
        }

        public override TransactionResult Action()
        {
            return OpenFirewall();
        }

        /// <summary>
        /// Undoes Action by closing the port that Action opened.
        /// </summary>
        public override TransactionResult Rollback()
        {
            return CloseFirewall();
        }
    }

    internal class CloseFirewallTransactionStep : BaseFirewallTransactionStep
    {
        public CloseFirewallTransactionStep(int port, string serviceName) : base(port, serviceName)
        {
        }

        public override TransactionResult Action()
        {
            return CloseFirewall();
        }

        /// <summary>
        /// Reopens the port under the stored service name if the transaction is rolled back after
        /// the close.
        /// </summary>
        public override TransactionResult Rollback()
        {
            return OpenFirewall();
        }
    }
}
