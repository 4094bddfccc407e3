using System.Security;
using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by DisableEncryption
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class DisableEncryptionServerTask : ServerTask
    {
        /// <summary>
        /// Carries only the password for "DisableEncryption".
        /// </summary>
        internal DisableEncryptionServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("DisableEncryption"));
        }

        ///<summary>
        ///Property used by the DisableEncryption ServerTask.
        ///</summary>
        ///<value>This property is a SecureString containing the 
        ///password.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public SecureString SecurePassword
        {
            get
            {
                // Uses the secure accessor, so the value comes back as a SecureString.
                return Wrapper.GetPropertySecureValue("Password");
            }
            set
            {
                // Stored under "Password", the same key the getter reads.
                Wrapper.SetPropertyValue("Password", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
