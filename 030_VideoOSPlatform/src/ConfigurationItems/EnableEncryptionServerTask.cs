using System.Diagnostics.CodeAnalysis;
using System.Security;

using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Items of type 'EnableEncryptionServerTask' are the internal representation of an configration item.
    /// <seealso cref="IConfigurationItem"/> for full list of available methods.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class EnableEncryptionServerTask : ServerTask
    {
        /// <summary>
        /// Internal, so instances come only from Storage.EnableEncryption(), which supplies a
        /// wrapper for the prepared task item.
        /// </summary>
        internal EnableEncryptionServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        #region public methods

        /// <summary>
        /// Runs the prepared task; call it only after setting Password and EncryptionMethod, since
        /// their values at this point are what gets sent.
        /// </summary>
        public ServerTask Execute()
        {
            ConfigurationApiItemWrapper wr;
            wr = Wrapper.ExecuteMethod("EnableEncryption");
            return new ServerTask(wr);
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the 'Password' property.
        /// Password used to encrypt storage media
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Password
        {
            get
            {
                return Wrapper.GetPropertyValue("Password");
            }
            set
            {
                Wrapper.SetPropertyValue("Password", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the 'Password' property.
        /// Password used to encrypt storage media
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public SecureString SecurePassword
        {
            // Password and SecurePassword share one underlying property, so setting either one
            // replaces the other.
            get
            {
                return Wrapper.GetPropertySecureValue("Password");
            }
            set
            {
                Wrapper.SetPropertyValue("Password", value);
                Wrapper.IsDirty = true;
            }
        }


        /// <summary>
        /// Returns 'Encryption Method' possible values
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> EncryptionMethodValues
        {
            get { return Wrapper.GetEnumValues("EncryptionMethod"); }
        }
        /// <summary>
        /// Gets or sets the 'Encryption Method' property.
        /// Determines what Encryption Method is used to encrypt storage media
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EncryptionMethod
        {
            get
            {
                return Wrapper.GetPropertyValue("EncryptionMethod");
            }
            set
            {
                Wrapper.SetPropertyValue("EncryptionMethod", value);
                Wrapper.IsDirty = true;
            }
        }
        #endregion
    }
}
