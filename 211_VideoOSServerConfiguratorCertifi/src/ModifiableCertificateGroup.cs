/*
 * Writable view of a certificate group, copied from a source group. Every setter that changes the
 * selected certificate, the encryption flag or the available certificates recomputes
 * SelectedCertificateIsValid, so that flag always matches the last change. The lock setters do not
 * touch validity.
 */
using System.Collections.Generic;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    internal class ModifiableCertificateGroup : CertificateGroup
    {
        internal ModifiableCertificateGroup(CertificateGroup source) : base(source)
        {
        }

        internal void SetSelectedCertificate(ICertificate newValue)
        {
            SelectedCertificate = newValue;
            SelectedCertificateIsValid = IsSelectedCertificateValid();
        }

        internal void SetUseEncryption(bool newValue)
        {
            UseEncryption = newValue;
            SelectedCertificateIsValid = IsSelectedCertificateValid();
        }

        internal void SetAvailableCertificates(IEnumerable<ICertificate> certificates)
        {
            ValidCertificates = certificates;
            SelectedCertificateIsValid = IsSelectedCertificateValid();
        }

        /// <summary>
        /// Without encryption any selection, including none, counts as valid. With encryption on, a
        /// certificate must be selected and its thumbprint must appear in ValidCertificates.
        /// </summary>
        private bool IsSelectedCertificateValid()
        {
            if (!UseEncryption)
            {
                return true;
            }

            if (SelectedCertificate == null)
            {
                return false;
            }

            return ValidCertificates.Contains(SelectedCertificate.Thumbprint);
        }

        internal void SetLock(bool lockValue)
        {
            Locked = lockValue;
        }

        internal void SetLockEncryption(bool lockValue)
        {
            LockEncryption = lockValue;
        }
    }
}
