namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Server to server group oject.
    /// </summary>
    public class ServerToServerCommunicationCertificateGroup : ServerCertificateGroup
    {
        /// <summary>
        /// Create a new <see cref="ServerToServerCommunicationCertificateGroup"/>.
        /// </summary>
        public ServerToServerCommunicationCertificateGroup() : this(null)
        {
        }

        /// <summary>
        /// Create a new <see cref="ServerToServerCommunicationCertificateGroup"/>.
        /// </summary>
        /// <param name="legacyEncryptionProvider">The legacy encryption provider for the server certificate group.</param>
        public ServerToServerCommunicationCertificateGroup(System.Func<LegacyEncryption> legacyEncryptionProvider) : base(
            ServerToServerCommunicationGroupId,
            "ServerToServerCommunicationTitle",
            "ServerToServerCommunicationSubtitle",
            "SERVERTOSERVERENABLEENCRYPTION",
            "SERVERTOSERVERCERTIFICATETHUMBPRINT",
            "VideoOS.ServerConfigurator.CertificateConfigurator.Presenters.ServerToServerGroupPresenter, VideoOS.ServerConfigurator.CertificateConfigurator.Presenters, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89",
            legacyEncryptionProvider)
        {
        }
    }
}
