/*
 * Holds one certificate group: a fixed Id, title and subtitle keys, an encryption flag, a selected
 * certificate, the valid certificates, and a presenter type with filter strings. Once Locked is
 * true, the encryption and certificate setters refuse real changes. Merge folds another instance
 * with the same Id into this one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VideoOS.ServerConfigurator.Interfaces
{
    public class CertificateGroup
    {
        public Guid Id { get; private set; }

        private bool _useEncryption;
        public string TitleKey { get; }
        public string SubtitleKey { get; }

        public bool UseEncryption
        {
            get => _useEncryption;
            protected set
            {
                // While locked, writing the current value is allowed and only a different value
                // throws.
                if (Locked && value != _useEncryption)
                    throw new InvalidOperationException("Encryption state cannot be changed on a locked certificate group");

                _useEncryption = value;
            }
        }

        private ICertificate _selectedCertificate;

        public ICertificate SelectedCertificate
        {
            get => _selectedCertificate;
            protected set
            {
                // Thumbprints are compared with case-sensitive string equality. A different object
                // with the same thumbprint therefore passes while locked, and null to null counts
                // as no change.
                if (Locked && value?.Thumbprint != _selectedCertificate?.Thumbprint)
                    throw new InvalidOperationException("Certificate cannot be changed on a locked certificate group");

                _selectedCertificate = value;
            }
        }

        public IEnumerable<ICertificate> ValidCertificates { get; protected set; }

        public bool SelectedCertificateIsValid { get; protected set; }
        public ImplementationDefinition Presenter { get; private set; }

        public IEnumerable<string> FilterStrings { get; private set; }

        public bool Locked { get; protected set; }
        public bool LockEncryption { get; protected set; }

        /// <summary>
        /// Throws InvalidOperationException if the presenter already has a file location.
        /// </summary>
        public void SetPresenterFileLocation(string fileLocation)
        {
            Presenter.SetFileLocation(fileLocation);
        }

        /// <summary>
        /// A null source gives an empty Guid, null keys and certificate, encryption off and an
        /// empty filter list. Locked, LockEncryption and SelectedCertificateIsValid are not copied,
        /// so they start false.
        /// </summary>
        protected CertificateGroup(CertificateGroup source) : this(source?.Id ?? Guid.Empty, source?.TitleKey, source?.SubtitleKey, source?.UseEncryption ?? false,
            source?.SelectedCertificate,
            source?.Presenter.AssemblyQualifiedName, source?.FilterStrings)
        {
            ValidCertificates = source?.ValidCertificates;
            // The presenter was just created with no location, so this first set cannot throw. The
            // filter list and valid certificates are shared with the source, not copied.
            SetPresenterFileLocation(source?.Presenter.FileLocation);
        }

        public CertificateGroup(Guid id, string titleKey, string subtitleKey, bool useEncryption, ICertificate selectedCertificate, string presenterImplementationType, IEnumerable<string> filterStrings)
        {
            Id = id;
            TitleKey = titleKey;
            SubtitleKey = subtitleKey;
            UseEncryption = useEncryption;
            SelectedCertificate = selectedCertificate;

            Presenter = new ImplementationDefinition(presenterImplementationType);
            FilterStrings = filterStrings ?? new List<string>();
        }

        public void Merge(CertificateGroup mergeInstance)
        {
            if (mergeInstance == null)
                throw new ArgumentNullException(nameof(mergeInstance));

            if (Id != mergeInstance.Id)
                throw new InvalidOperationException(FormattableString.Invariant($"Instances with different group Id's cannot be merged. This Id = {Id}, mergeInstance.Id = {mergeInstance.Id}"));

            // The presenter is replaced as is. The certificate changes only if mergeInstance has
            // one, and encryption can turn on but never off. On a locked group, a change to either
            // of these throws after the presenter has already been replaced.
            Presenter = mergeInstance.Presenter;
            SelectedCertificate = mergeInstance.SelectedCertificate ?? SelectedCertificate;
            UseEncryption = mergeInstance.UseEncryption || UseEncryption;
        }
    }
}
