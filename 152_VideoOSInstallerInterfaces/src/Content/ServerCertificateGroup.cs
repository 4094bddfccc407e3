using System;
using System.Collections.Generic;

namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Definition of a server certificate group.
    /// </summary>
    public class ServerCertificateGroup
    {
        /// <summary>
        /// Gets the Guid of the group for identification of server to server group.
        /// </summary>
        public static readonly Guid ServerToServerCommunicationGroupId = new Guid("84430EB7-847C-422D-AA00-7915CD0D7A65");

        /// <summary>
        /// The ID of the server certificate group.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// The title key of the server certificate group.
        /// </summary>
        public string TitleKey { get; }

        /// <summary>
        /// The subtitle key of the server certificate group.
        /// </summary>
        public string SubtitleKey { get; }

        /// <summary>
        /// The parameter key of the server certificate group for enabling encryption.
        /// </summary>
        public string EnableEncryptionParameterKey { get; }

        /// <summary>
        /// The parameter key of the server certificate group for certificate thumbprint.
        /// </summary>
        public string CertificateThumbprintParameterKey { get; }

        /// <summary>
        /// The presenter for the server certificate group as an assembly qualified type name of an <see cref="IServerGroupPresenter" />.
        /// </summary>
        public string PresenterImplementation { get; }

        /// <summary>
        /// The legacy encryption provider for the server certificate group.
        /// </summary>
        public Func<LegacyEncryption> LegacyEncryptionProvider { get; }

        /// <summary>
        /// The filter strings for the server certificate group.
        /// </summary>
        public IEnumerable<string> FilterStrings { get; }

        /// <summary>
        /// Create a new <see cref="ServerCertificateGroup"/>.
        /// </summary>
        /// <param name="id">The ID of the server certificate group.</param>
        /// <param name="titleKey">The title key of the server certificate group.</param>
        /// <param name="subtitleKey">The subtitle key of the server certificate group.</param>
        /// <param name="enableEncryptionParameterKey">The parameter key of the server certificate group for enabling encryption.</param>
        /// <param name="certificateThumbprintParameterKey">The parameter key of the server certificate group for certificate thumbprint.</param>
        /// <param name="presenterImplementation">The presenter for the server certificate group as an assembly qualified type name of an <see cref="IServerGroupPresenter" />.</param>
        public ServerCertificateGroup(
            Guid id,
            string titleKey,
            string subtitleKey,
            string enableEncryptionParameterKey,
            string certificateThumbprintParameterKey,
            string presenterImplementation) : this(id, titleKey, subtitleKey, enableEncryptionParameterKey, certificateThumbprintParameterKey, presenterImplementation, null, new List<string>())
        {
        }

        /// <summary>
        /// Create a new <see cref="ServerCertificateGroup"/>.
        /// </summary>
        /// <param name="id">The ID of the server certificate group.</param>
        /// <param name="titleKey">The title key of the server certificate group.</param>
        /// <param name="subtitleKey">The subtitle key of the server certificate group.</param>
        /// <param name="enableEncryptionParameterKey">The parameter key of the server certificate group for enabling encryption.</param>
        /// <param name="certificateThumbprintParameterKey">The parameter key of the server certificate group for certificate thumbprint.</param>
        /// <param name="presenterImplementation">The presenter for the server certificate group as an assembly qualified type name of an <see cref="IServerGroupPresenter" />.</param>
        /// <param name="legacyEncryptionProvider">The legacy encryption provider for the server certificate group.</param>
        public ServerCertificateGroup(
            Guid id,
            string titleKey,
            string subtitleKey,
            string enableEncryptionParameterKey,
            string certificateThumbprintParameterKey,
            string presenterImplementation,
            Func<LegacyEncryption> legacyEncryptionProvider) : this(id, titleKey, subtitleKey, enableEncryptionParameterKey, certificateThumbprintParameterKey, presenterImplementation, legacyEncryptionProvider, new List<string>())
        {
        }

        /// <summary>
        /// Create a new <see cref="ServerCertificateGroup"/>.
        /// </summary>
        /// <param name="id">The ID of the server certificate group.</param>
        /// <param name="titleKey">The title key of the server certificate group.</param>
        /// <param name="subtitleKey">The subtitle key of the server certificate group.</param>
        /// <param name="enableEncryptionParameterKey">The parameter key of the server certificate group for enabling encryption.</param>
        /// <param name="certificateThumbprintParameterKey">The parameter key of the server certificate group for certificate thumbprint.</param>
        /// <param name="presenterImplementation">The presenter for the server certificate group as an assembly qualified type name of an <see cref="IServerGroupPresenter" />.</param>
        /// <param name="legacyEncryptionProvider">The legacy encryption provider for the server certificate group.</param>
        /// <param name="filterStrings">The strings which will help filtering the server certificates</param>
        public ServerCertificateGroup(
            Guid id,
            string titleKey,
            string subtitleKey,
            string enableEncryptionParameterKey,
            string certificateThumbprintParameterKey,
            string presenterImplementation,
            Func<LegacyEncryption> legacyEncryptionProvider,
            IEnumerable<string> filterStrings)
        {
            // Only this key is required; it is reported as ArgumentNullException even when the
            // value is an empty string.
            if (string.IsNullOrEmpty(enableEncryptionParameterKey))
            {
                throw new ArgumentNullException(nameof(enableEncryptionParameterKey));
            }

            this.Id = id;
            this.TitleKey = titleKey;
            this.SubtitleKey = subtitleKey;
            this.EnableEncryptionParameterKey = enableEncryptionParameterKey;
            this.CertificateThumbprintParameterKey = certificateThumbprintParameterKey;
            this.PresenterImplementation = presenterImplementation;
            // May be null, as the six-argument constructor passes null; callers must check before
            // invoking it.
            this.LegacyEncryptionProvider = legacyEncryptionProvider;
            // Stored as given; the shorter constructors pass an empty list, but a null passed here
            // is kept.
            this.FilterStrings = filterStrings;
        }
    }
}
