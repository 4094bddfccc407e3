namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI {
    using System.Net;
    
    
    /// <summary>
    /// Credentials Shared between client and server
    /// </summary>
    public interface ICredentialsStore {
        
        /// <summary>
        /// Credentials stored in the parent credentials
        /// </summary>
        NetworkCredential Credentials { get; }
        
        /// <summary>
        /// Prompt for credentials
        /// </summary>
        /// <returns>Credentials, null if canceled</returns>
        NetworkCredential PromptForCredentials();
    }
    
    /// <summary>
    /// Message Source
    /// </summary>
    public enum MessageSource {
        
        /// <summary>
        /// Encryption
        /// </summary>
        Encryption = 0,
        
        /// <summary>
        /// Client Registration
        /// </summary>
        Registration = 1,

        /// <summary>
        /// The encryption tab, where the servers' clients are registered after the certificates are applied
        /// </summary>
        Client = Encryption,
    }
}
