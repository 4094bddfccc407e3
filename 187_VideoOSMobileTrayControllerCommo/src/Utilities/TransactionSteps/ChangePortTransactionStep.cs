/*
 * Assembles the ordered steps that move a service connection to a new port, and defines the
 * exceptions the certificate steps throw. Every setting gets a config write, a firewall swap and a
 * URL ACL swap; HttpSecured adds a free-port check and moves the certificate binding. Running the
 * steps is left to whoever consumes TransactionSteps.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Utilities.Transaction;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities.Transaction;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using System.Net;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Helpers.Certificates;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Utilities.Windows.Http;

namespace VideoOS.Mobile.TrayController.Common.Utilities.TransactionSteps
{
    internal class CouldNotBindCertificateException : Exception
    {
        public CouldNotBindCertificateException(string message) : base(message)
        {
        }
    }


    internal class PortNotFreeForCertificateException : Exception
    {
        public PortNotFreeForCertificateException(string message) : base(message)
        {
        }
    }

    internal class CouldNotFindCertificateException : Exception
    {
        public CouldNotFindCertificateException(string message) : base(message)
        {
        }
    }

    internal class CouldNotUnbindCertificateException : Exception
    {
        public CouldNotUnbindCertificateException(string message) : base(message)
        {
        }
    }
    
    internal class ChangePortTransactionExt
    {


        private readonly List<ITransactionStep> _transactionSteps = new List<ITransactionStep>();

        public IEnumerable<ITransactionStep> TransactionSteps => _transactionSteps;

        public ChangePortTransactionExt(IMetaChannelSetting<int> setting, string serviceName, ICertificateUtils certUtils)
        {

            // The service account is looked up once, at construction, and shared by both URL ACL
            // steps.
            var username = AccountHelper.GetAccountNameUnderWhichServiceRuns(serviceName);
            // Example: old 8081, new 8082, HttpSecured gives config write, close 8081, open 8082,
            // delete ACL 8081, create ACL 8082, check 8082 free, unbind 8081, bind 8082.
            _transactionSteps.Add(new SetInConfigFileTransactionStep<int>(setting));
            _transactionSteps.Add(new CloseFirewallTransactionStep(setting.OldValue, serviceName));
            _transactionSteps.Add(new OpenFirewallTransactionStep(setting.NewValue, serviceName));
            _transactionSteps.Add(new DeleteUrlAclTransactionStep(setting.ConnectionType, username, setting.OldValue));
            _transactionSteps.Add(new CreateUrlAclTransactionStep(setting.ConnectionType, username, setting.NewValue));
            // Plain HTTP ends after the five common steps.
            if (setting.ConnectionType != ConnectionType.HttpSecured)
                return;
            // The certificate is found by the old port at construction; if none is found, both
            // thumbprints are null and binding later throws CouldNotFindCertificateException.
            var certObject = certUtils.TryFindCertificateByPort(setting.OldValue);
            // Old and new thumbprint are the same, so the certificate on the old port is moved,
            // not replaced.
            var certData = new EditCertificateTransactionData
            {
                OldCertificateThumbprint = certObject?.Thumbprint,
                NewCertificateThumbprint = certObject?.Thumbprint
            };
            // Placed before the unbind so an existing binding on the new port is detected before
            // the old binding is touched.
            _transactionSteps.Add(new CheckPortFreeForCertificateTransactionStep(setting.NewValue, certUtils));
            _transactionSteps.Add(new UnbindCertificateFromPortTransactionStep(certUtils,certData, setting.OldValue, false));
            _transactionSteps.Add(new BindCertificateToPortTransactionStep(certUtils,certData,  setting.NewValue, false));
        }
    }

    internal class CheckPortFreeForCertificateTransactionStep:BaseTransactionStep
    {
        private int _port;
        public ICertificateUtils CertificateUtils { get; }

        public CheckPortFreeForCertificateTransactionStep(int port, ICertificateUtils certUtils, bool failAction =true):base(failAction)
        {
            _port = port;
            CertificateUtils = certUtils;
        }

        public override TransactionResult Action()
        {
            var hash = CertificateUtils.GetSslCertificateHashBindedOnPort(IPAddress.Any.ToString(), _port.ToString());
            if (string.IsNullOrEmpty(hash))
            {
                return TransactionResult.Ok;
            }
            throw new PortNotFreeForCertificateException("");
        }

        public override TransactionResult Rollback()
        {
            // Nothing to undo, since the check changes no state.
            return TransactionResult.Ok;
        }
    }
}
