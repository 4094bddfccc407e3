using System.Collections.Generic;
using System.Security;
using VideoOS.Platform.Proxy.ConfigApi;

using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.ConfigurationItems;
namespace VideoOS.Platform.ConfigurationItems
{
    ///<summary>
    ///Class that contains ServerTask supported by ChangeEncryptionMethod
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class ChangeEncryptionMethodServerTask : ServerTask
    {
        /// <summary>
        /// Holds the method and the password for "ChangeEncryptionMethod".
        /// </summary>
        internal ChangeEncryptionMethodServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        {
        }

        ///<summary>
        ///Executes the ServerTask
        ///</summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("ChangeEncryptionMethod"));
        }

        ///<summary>
        ///Collection of possible values for the encryption method.
        ///</summary>
        ///<value>This property is a Dictionary<string,string> much like the Keys
        /// property of NameValueCollection. Each entry has the key as the name 
        /// of the encryption method and the value as a string describing value.</value>
        public Dictionary<string, string> EncryptionMethodValues
        { 
            get
            {               
                // Keys of this dictionary are the valid strings for EncryptionMethod.
                return Wrapper.GetEnumValues("EncryptionMethod");
            }
        }
        ///<summary>
        ///Property used by the ChangeEncryptionMethod ServerTask.
        ///</summary>
        ///<value>This property is a string containing the encryption 
        ///method as desribed in EncryptionMethodValues.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EncryptionMethod
        {
            get
            {
                return Wrapper.GetPropertyValue("EncryptionMethod");
            }
            set
            {
                // Stored as given; an unlisted method is only rejected by the server.
                Wrapper.SetPropertyValue("EncryptionMethod", value);
                Wrapper.IsDirty = true;
            }
        }
        ///<summary>
        ///Property used by the ChangeEncryptionMethod ServerTask.
        ///</summary>
        ///<value>This property is a SecureString containing the 
        ///password.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public SecureString SecurePassword
        {
            get
            {
                // Reads through the secure-value accessor so the password comes back as a
                // SecureString rather than a plain string.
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
