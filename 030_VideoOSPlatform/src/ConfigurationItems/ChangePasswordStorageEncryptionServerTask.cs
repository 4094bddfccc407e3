using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ChangePasswordStorageEncryption
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ChangePasswordStorageEncryptionServerTask : ServerTask
    {
        /// <summary>
        /// Holds the old and new passwords as plain strings for "ChangePasswordStorageEncryption".
        /// </summary>
        internal ChangePasswordStorageEncryptionServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("ChangePasswordStorageEncryption"));
        }

        ///<summary>
        ///Property used by the ChangePasswordStorageEncryption ServerTask.
        ///</summary>
        ///<value>This property is a string containing the old password.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string OldPassword
        {
            get
            {
                // The keys "oldPassword" and "newPassword" are lower-case and must match the
                // server's names exactly.
                return Wrapper.GetPropertyValue("oldPassword");
            }
            set
            {
                Wrapper.SetPropertyValue("oldPassword", value);
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ChangePasswordStorageEncryption ServerTask.
        ///</summary>
        ///<value>This property is a string containing the new password.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string NewPassword
        {
            get
            {
                return Wrapper.GetPropertyValue("newPassword");
            }
            set
            {
                // Unlike the encryption tasks, this stores a plain string, not a SecureString.
                Wrapper.SetPropertyValue("newPassword", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
