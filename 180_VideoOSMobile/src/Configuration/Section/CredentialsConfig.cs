/*
 * Reads user credentials from a name/value section: whether they are encrypted, user name,
 * password, domain, authentication type and a plain-text authentication flag. Each field is read
 * in its own try block, so one bad value leaves the rest loaded. Only a failure on Encrypted makes
 * InitFromCollection return false.
 */
using System.Collections.Specialized;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Configuration.Section
{
    [System.Runtime.Serialization.DataContract]
    public class CredentialsConfig : IConfigSection
    {
        public const string NameAuthType = "Authtype";
        public const string NameEncrypted = "Encrypted";

        public const string NamePassWord = "Password";
        public const string NamePlainTextAuthentication = "PlainTextAuthenticationEnabled";

        public const string NameUserName = "Username";

        public const string NameDomain = "Domain";

        [System.Runtime.Serialization.DataMember]
        public bool Encrypted { get; set; } = true;

        [System.Runtime.Serialization.DataMember]
        public string Password { get; set; } = "";

        [System.Runtime.Serialization.DataMember]
        public string AuthType { get; private set; } = "Negotiate";

        [System.Runtime.Serialization.DataMember]
        public bool PlainTextAuthenticationEnabled { get; private set; }

        [System.Runtime.Serialization.DataMember]
        public string UserName { get; set; } = "";

        /// <summary>
        /// The domain of a Windows user; the mobile server's automatic exports log in with it.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Domain { get; private set; } = "";

        #region IConfigSection Members

        public string SectionName
        {
            get { return "Credentials"; }
        }

        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // Encrypted is read first because it decides how UserName and Password are
                // sanitized below.
                Encrypted = CharactersSanitizer.IsTrue(CharactersSanitizer.Sanitized(section[NameEncrypted]));
            }
            catch
            {
                // Only this failure is reported; failures in the later blocks are swallowed and
                // leave that property's previous value.
                result = false;
            }

            try
            {
                // When encrypted, the value is passed to Sanitized with the extra characters ' + /
                // =. When not, the raw value is used unchanged, which is null if the key is
                // missing.
                UserName = Encrypted ? CharactersSanitizer.Sanitized(section[NameUserName], "'+/=") : section[NameUserName];
            }
            catch
            {
            }
            try
            {
                Password = Encrypted ? CharactersSanitizer.Sanitized(section[NamePassWord], "'+/=") : section[NamePassWord];
            }
            catch
            {
            }
            try
            {
                // A missing key gives an empty domain rather than null.
                Domain = section[NameDomain] ?? "";
            }
            catch
            {
            }
            try
            {
                // AuthType keeps its Negotiate default only if this line throws; otherwise
                // whatever Sanitized returns replaces it, even for a missing key.
                AuthType = CharactersSanitizer.Sanitized(section[NameAuthType]);
            }
            catch
            {
            }
            try
            {
                PlainTextAuthenticationEnabled = CharactersSanitizer.IsTrue(CharactersSanitizer.Sanitized(section[NamePlainTextAuthentication]));
            }
            catch
            {
            }

            return result;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            return true;
        }

        #endregion
    }
}
