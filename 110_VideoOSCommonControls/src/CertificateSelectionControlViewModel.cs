/*
 * Holds the UI-independent state behind the certificate controls.
 * CertificateSelectionControlViewModel loads certificates from the local machine's personal store
 * once, filtered by FilterServerValidCertificates. From the encryption flag and the selected hash
 * it derives button states, selection type and validity, and it caches the hash lookup until the
 * selection changes. MultipleCertificateSelectionViewModel keeps one ServiceViewModel per service
 * plus a shared one. Its SelectedMode decides which of these each service reports through its
 * Resolved properties.
 */
namespace VideoOS.Common.Controls
{
    using System;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using VideoOS.Common.Integration;

    internal class MultipleCertificateSelectionViewModel
    {
        public enum Mode
        {
            SameCertificateForAllServices,
            IndividualCertificateForEachService
        }

        /// <summary>
        /// Defaults to SameCertificateForAllServices, the enum's zero value, until it is set
        /// directly or by ResolveSelectedMode.
        /// </summary>
        public Mode SelectedMode { get; set; }
        public ServiceViewModel AllServicesViewModel { get; }
        public ServiceViewModel PrimaryServiceViewModel { get; }
        public ServiceViewModel SecondaryServiceViewModel { get; }

        public bool IsSelectionValid
        {
            get
            {
                switch (SelectedMode)
                {
                    case Mode.SameCertificateForAllServices:
                        return AllServicesViewModel.IsSelectionValidResolved;
                    case Mode.IndividualCertificateForEachService:
                        return PrimaryServiceViewModel.IsSelectionValidResolved && SecondaryServiceViewModel.IsSelectionValidResolved;
                    default:
                        // Reached only for values outside the two defined modes.
                        throw new NotImplementedException("Missing implementation for custom mode.");
                }
            }
        }

        public MultipleCertificateSelectionViewModel()
        {
            // Each child gets a back-reference so its Resolved properties can read SelectedMode
            // and the shared AllServicesViewModel.
            AllServicesViewModel = new ServiceViewModel(this);
            PrimaryServiceViewModel = new ServiceViewModel(this);
            SecondaryServiceViewModel = new ServiceViewModel(this);
        }

        public void ResolveSelectedMode()
        {
            // Shared mode is chosen when both services agree on encryption and on the selection,
            // which is compared with the == operator. For example, two untouched services
            // (encryption on, NoSelection) resolve to shared mode.
            if ((PrimaryServiceViewModel.EncryptionEnabled == SecondaryServiceViewModel.EncryptionEnabled) &&
                (PrimaryServiceViewModel.CertificateSelection == SecondaryServiceViewModel.CertificateSelection))
            {
                SelectedMode = Mode.SameCertificateForAllServices;
                // Copies the primary's values into the shared model so that the Resolved
                // properties keep reporting the same settings.
                AllServicesViewModel.EncryptionEnabled = PrimaryServiceViewModel.EncryptionEnabled;
                AllServicesViewModel.CertificateSelection = PrimaryServiceViewModel.CertificateSelection;
            }
            else
            {
                SelectedMode = Mode.IndividualCertificateForEachService;
            }

        }


        public class ServiceViewModel
        {
            private readonly MultipleCertificateSelectionViewModel parent;
            public bool EncryptionEnabled { get; set; } = true;
            public CertificateSelection2 CertificateSelection { get; set; } = CertificateSelection2.NoSelection;
            /// <summary>
            /// Not derived here. The caller has to set it.
            /// </summary>
            public bool IsSelectionValid { get; set; }

            public bool EncryptionEnabledResolved => ViewModelResolved.EncryptionEnabled;
            public CertificateSelection2 CertificateSelectionResolved => ViewModelResolved.CertificateSelection;
            public bool IsSelectionValidResolved => ViewModelResolved.IsSelectionValid;

            /// <summary>
            /// In individual mode each service resolves to itself. Otherwise every service resolves
            /// to AllServicesViewModel, so in shared mode
            /// PrimaryServiceViewModel.IsSelectionValidResolved returns the shared model's value.
            /// </summary>
            private ServiceViewModel ViewModelResolved => parent.SelectedMode == Mode.IndividualCertificateForEachService ? this : parent.AllServicesViewModel;

            public ServiceViewModel(MultipleCertificateSelectionViewModel parent)
            {
                this.parent = parent;
            }
        }

    }

    internal class CertificateSelectionControlViewModel
    {
        private CertificateData _selectedCertificateData;

        private const StoreName fixedStoreName = StoreName.My;
        /// <summary>
        /// Certificates are always read from the local machine's personal store.
        /// </summary>
        private const StoreLocation fixedStoreLocation = StoreLocation.LocalMachine;

        private CertificateSelection2 _certificateSelection = CertificateSelection2.NoSelection;

        private ICertificateSelectionControlModel _certificateSelectionControlModel;

        public CertificateSelection2 CertificateSelection
        {
            get => _certificateSelection;
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                _certificateSelection = value;
                // Clears the cached lookup so the next read of SelectedCertificateData searches
                // for the new hash.
                _selectedCertificateData = null;
            }
        }

        public bool EncryptionCheckBoxChecked { get; set; }

        public CertificateData SelectedCertificateData
        {
            get
            {
                if (CertificateSelection == CertificateSelection2.NoSelection)
                {
                    return null;
                }

                if (_selectedCertificateData == null)
                {
                    // Compares hash bytes one by one. A miss caches nothing, so the search runs
                    // again on every read until a match exists.
                    _selectedCertificateData = AvailableCertificates.FirstOrDefault(c => c.CertificateHash.SequenceEqual(CertificateSelection.CertificateHash));
                }

                return _selectedCertificateData;
            }
        }

        public bool SelectCertificateButtonEnabled => EncryptionCheckBoxChecked;

        public bool CertificateDetailsButtonEnabled => EncryptionCheckBoxChecked && SelectionType == CertificateSelectionType.Certificate;

        public CertificateSelectionType SelectionType
        {
            get
            {
                // Gives NoSelection for the empty value, Certificate when the hash matches a
                // loaded certificate, and CertificateNotFound otherwise.
                if (CertificateSelection == CertificateSelection2.NoSelection)
                {
                    return CertificateSelectionType.NoSelection;
                }
                if (SelectedCertificateData != null)
                {
                    return CertificateSelectionType.Certificate;
                }
                return CertificateSelectionType.CertificateNotFound;
            }
        }

        /// <summary>
        /// Valid when encryption is off, or when it is on and the selected certificate was found.
        /// For example, encryption on with NoSelection is invalid.
        /// </summary>
        public bool IsSelectionValid => (EncryptionCheckBoxChecked && SelectionType == CertificateSelectionType.Certificate) || (!EncryptionCheckBoxChecked);

        public CertificateData[] AvailableCertificates { get; private set; }

        public CertificateSelectionControlViewModel()
            : this(new CertificateSelectionControlModel())
        {
        }

        public CertificateSelectionControlViewModel(ICertificateSelectionControlModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _certificateSelectionControlModel = model;

            // Loaded once, so certificates added to the store later appear only in a new view
            // model.
            AvailableCertificates = model
                .GetCertificates(fixedStoreName, fixedStoreLocation)
                .FilterServerValidCertificates()
                .ToArray();

            // Starts with encryption on and nothing selected, so the state is invalid until a
            // certificate is chosen or encryption is switched off.
            EncryptionCheckBoxChecked = true;
            CertificateSelection = CertificateSelection2.NoSelection;
        }
    }
}
