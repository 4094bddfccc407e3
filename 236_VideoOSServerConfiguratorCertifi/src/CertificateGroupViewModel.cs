/*
 * Wraps one certificate group for binding. The constructor and Update fill the shown state. The
 * two settable properties never change that state themselves; they pass the choice to the command
 * model, keyed by GroupId. The new values come back only when a freshly built view model for the
 * group is handed to Update, which copies its state and raises one notification for all
 * properties. Until then, a bound control keeps reading the old value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// A certificate group on the encryption tab: its servers, whether it encrypts and with which
    /// certificate. Choices go to the command model, which raises the modified events that update
    /// this view model.
    /// </summary>
    public class CertificateGroupViewModel : INotifyPropertyChanged
    {
        private readonly ICertificateCmdModel _commandModel;
        private bool _useEncryption;
        private CertificateViewModel _selectedCertificate;

        public CertificateGroupViewModel(string title, string subtitle, ICertificateCmdModel commandModel, Guid groupId, bool useEncryption,
            IEnumerable<ServerViewModel> servers, IEnumerable<CertificateViewModel> availableCertificates, CertificateViewModel selectedCertificate,
            bool certificateIsValid, bool locked, bool lockEncryption)
        {
            // Only the command model is checked for null; every other argument, including null
            // lists or a null selected certificate, is stored as given.
            _commandModel = commandModel ?? throw new ArgumentNullException(nameof(commandModel));
            GroupId = groupId;
            Title = title;
            Subtitle = subtitle;
            _useEncryption = useEncryption;
            Servers = servers;
            AvailableCertificates = availableCertificates;
            _selectedCertificate = selectedCertificate;
            CertificateIsValid = certificateIsValid;
            Locked = locked;
            LockEncryption = lockEncryption;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid GroupId { get; }
        public string Title { get; private set; }
        public string Subtitle { get; private set; }
        public IEnumerable<ServerViewModel> Servers { get; private set; }
        public IEnumerable<CertificateViewModel> AvailableCertificates { get; private set; }
        public bool CertificateIsValid { get; private set; }
        public bool Locked { get; private set; }
        public bool LockEncryption { get; private set; }

        public bool UseEncryption
        {
            get => _useEncryption;
            set
            {
                // The field is not written here, so the getter keeps the old value until Update
                // copies the new one in. Setting the value it already has sends nothing to the
                // command model.
                if (_useEncryption != value)
                {
                    _commandModel.SetUseEncryption(value, GroupId);
                }
            }
        }

        public CertificateViewModel SelectedCertificate
        {
            get => _selectedCertificate;
            set
            {
                // Null is ignored. The test uses the thumbprint equality of CertificateViewModel,
                // so picking the entry with thumbprint "ab12" while "AB12" is selected sends
                // nothing.
                if (value != null && value != _selectedCertificate)
                {
                    _commandModel.SetCertificate(value.Thumbprint, GroupId);
                }
            }
        }

        /// <summary>
        /// Takes the values of a view model built anew for the same group.
        /// </summary>
        public void Update(CertificateGroupViewModel updated)
        {
            // The GroupId of the other view model is not compared, and the server and certificate
            // lists are taken by reference.
            if (updated == null) throw new ArgumentNullException(nameof(updated));
            Title = updated.Title;
            Subtitle = updated.Subtitle;
            _useEncryption = updated._useEncryption;
            Servers = updated.Servers;
            AvailableCertificates = updated.AvailableCertificates;
            _selectedCertificate = updated._selectedCertificate;
            CertificateIsValid = updated.CertificateIsValid;
            Locked = updated.Locked;
            LockEncryption = updated.LockEncryption;
            // An empty property name tells WPF bindings that every property may have changed, so
            // one event refreshes them all.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }
    }
}
