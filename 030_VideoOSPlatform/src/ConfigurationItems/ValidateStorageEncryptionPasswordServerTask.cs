using System.Diagnostics.CodeAnalysis;
using System.Security;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task for validating a storage encryption password
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ValidateStorageEncryptionPasswordServerTask : ServerTask
    {
        /// <summary>
        /// All state lives in the wrapper passed in; the task itself only names the server method
        /// and the password property.
        /// </summary>
        internal ValidateStorageEncryptionPasswordServerTask(VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper) { }

        /// <summary>
        /// Executes the task associated with the object.
        /// </summary>
        /// <returns>Returns a ServerTask indicating what task that has been started.<br />
        /// Can also be a direct result if the task was carried out immediately</returns>
        public ServerTask Execute()
        {
            // Set SecurePassword first, since the server reads the password from this wrapper.
            return new ServerTask(Wrapper.ExecuteMethod("ValidateStorageEncryptionPassword", null));
        }

        /// <summary>
        /// Password (SecureString). 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public SecureString SecurePassword
        {
            set
            {
                // The SecureString is handed to the wrapper as is; it is not turned into plain
                // text here.
                Wrapper.SetPropertyValue("Password", value);
                Wrapper.IsDirty = true;
            }
            // The read goes through the wrapper's secure accessor, not GetPropertyValue, so the
            // password does not come back as a plain string.
            get { return Wrapper.GetPropertySecureValue("Password"); }
        }
    }
}
