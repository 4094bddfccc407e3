#nullable enable
using System;
using System.Net;
using System.Windows.Forms;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Helpers.Certificates;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities.Transaction;
using VideoOS.Utilities.Windows.Http;

namespace VideoOS.Mobile.TrayController.Common.Utilities.TransactionSteps
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Plain holder; either thumbprint may be null, which the bind path rejects.
    /// </summary>
    public class EditCertificateTransactionData : IEditCertificateTransactionData
    {
        public string? OldCertificateThumbprint { get; set; }
        public string? NewCertificateThumbprint { get; set; }
    }
    
    public abstract class CertificateBaseTransactionStep : BaseTransactionStep
    {

        public CertificateBaseTransactionStep(ICertificateUtils certificateUtils, IEditCertificateTransactionData editCertificatesData, bool shouldRollback = true)
            : base(shouldRollback)
        {
            CertificateUtils = certificateUtils;
            EditCertificateTransactionData = editCertificatesData;
        }

        public ICertificateUtils CertificateUtils { get; }
        protected IEditCertificateTransactionData EditCertificateTransactionData { get; }


        protected TransactionResult UnbindCertificateFromPort(int port)
        {
            // Address, port and app id are all passed as strings; any failure is logged with the
            // helper's error text and then thrown.
            if (!CertificateUtils.TryUnbindCertificateFromPort(IPAddress.Any.ToString(), port.ToString(),
                WellKnownAppIds.MobileServerApiService.ToString(), out var error))
            {
                Log.Error("BaseCertificateTransactionStep.UnbindCertificate()", error);
                throw new CouldNotUnbindCertificateException(error);
            }
            return TransactionResult.Ok;
        }

        protected TransactionResult BindCertificateToPort(string? certThumbprint, int port)
        {
            // A null thumbprint, e.g. when no certificate was found for the old port, throws
            // before any binding is attempted.
            if (certThumbprint == null)
            {
                throw new CouldNotFindCertificateException("");
            }

            if (!CertificateUtils.TryBindCertificateToPort(IPAddress.Any.ToString(), port.ToString(), certThumbprint,
                WellKnownAppIds.MobileServerApiService.ToString(), out var error))
            {
                Log.Error("BaseCertificateTransactionStep.BindCertificate()", error);
                throw new CouldNotBindCertificateException(error);
            }
            return TransactionResult.Ok;
        }
    }

    public class BindCertificateToPortTransactionStep : CertificateBaseTransactionStep
    {
        private int _port;
        public BindCertificateToPortTransactionStep(ICertificateUtils certificateUtils, IEditCertificateTransactionData editCertificatesData,int port, bool shouldRollback = true) : base(certificateUtils, editCertificatesData, shouldRollback)
        {
            _port = port;
        }

        public override TransactionResult Action()
        {
            // Binds the new thumbprint; the rollback removes whatever is bound on the port.
            return BindCertificateToPort(EditCertificateTransactionData.NewCertificateThumbprint, _port);
        }

        public override TransactionResult Rollback()
        {
            return UnbindCertificateFromPort(_port);
        }
    }

    public class UnbindCertificateFromPortTransactionStep : CertificateBaseTransactionStep
    {
        private int _port;
        public UnbindCertificateFromPortTransactionStep(ICertificateUtils certificateUtils, IEditCertificateTransactionData editCertificatesData, int port, bool shouldRollback = true) : base(certificateUtils, editCertificatesData, shouldRollback)
        {
            _port = port;
        }

        public override TransactionResult Action()
        {
            // Unbinding needs no thumbprint, only the port.
            return UnbindCertificateFromPort(_port);
        }

        public override TransactionResult Rollback()
        {
            // Rollback restores the old thumbprint, so it throws CouldNotFindCertificateException
            // if that thumbprint is null.
            return BindCertificateToPort(EditCertificateTransactionData.OldCertificateThumbprint, _port);
        }
    }
}
