namespace VideoOS.Management.Server
{
    using System;
    using System.Xml;
    using VideoOS.Management.Common;

    /// <summary>
    /// Handles access to SystemSettings.ActivationCredentials
    /// </summary>
    internal class ActivationCredentialsManager : ISystemSettingManager
    {
        #region ISystemSettingManager Members

        /// <summary>
        /// Converts the client value to a value usable by the database.
        /// </summary>
        /// <param name="requestContext">The request context to validate permissions.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>A converted value.</returns>
        public string ConvertToDatabaseValue(IGeminiRequestContext requestContext, string value)
        {
            // A blank value clears the setting instead of being encrypted.
            if (!string.IsNullOrWhiteSpace(value))
            {
                try
                {
                    ActivationCredentials credentials = ActivationCredentials.Parse(value);

                    // Credentials without a password are rejected before anything is encrypted.
                    if (string.IsNullOrEmpty(credentials.Password))
                    {
                        throw new ArgumentException("Password in 'ActivationCredentials' cannot be empty.");
                    }

                    // protect password if it is in clear text
                    string decryptedValue = "";
                    // An already encrypted password is decrypted first, so the stored value holds
                    // the password once, under the single encryption of the whole XML.
                    if (requestContext.GetEncryptionService().TryDecrypt(credentials.Password, out decryptedValue))
                    {
                        // client provided an encrypted password, so decrypt it before the whole value is encrypted
                        credentials.Password = decryptedValue;
                    }
                    // The whole credentials XML is encrypted for storage, not just the password.
                    return requestContext.GetEncryptionService().Encrypt(credentials.Xml);
                }
                catch (FormatException)
                {
                    throw new SystemSettingInvalidValueException(SupportedSystemSettings.ActivationCredentials, value);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts the client value to a value usable internally by the server.
        /// </summary>
        /// <param name="requestContext">The request context to validate permissions.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>A converted value.</returns>
        public string ConvertToInternalServerValue(IGeminiRequestContext requestContext, string value)
        {
            // An empty stored value is passed through without decryption.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Server code gets the plain XML, with the password as it was stored inside it.
            return requestContext.GetEncryptionService().Decrypt(value);
        }

        /// <summary>
        /// Converts the database value to a value usable by the client.
        /// </summary>
        /// <param name="requestContext">The request context to validate permissions.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>A converted value.</returns>
        public string ConvertToClientValue(IGeminiRequestContext requestContext, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            string result = requestContext.GetEncryptionService().Decrypt(value);

            // The password for the credentials was encrypted. This maintains
            // the encryption level of the data exposed to the client.

            // The password needs to be decrypted so it can be used.
            // Unfortunately, it needs to be re-encrypted because there
            // is no way to identify whether the output came from the db
            // or whether it was saved by a previous request.

            XmlDocument document = new XmlDocument();
            // The decrypted value must be well-formed XML.
            document.LoadXml(result);

            // This relies on the password being the last child of the document's last node.
            XmlNode password = document.LastChild.LastChild;  // last one <password>

            // if password cannot be decrypted, it is clear text and should be encrypted
            if (!requestContext.GetEncryptionService().TryDecrypt(password.InnerText))
            {
                // password is in clear text, encrypt before sending to client
                password.InnerText = requestContext.GetEncryptionService().Encrypt(password.InnerText);

                // Only the password is re-encrypted; the rest of the XML reaches the client in
                // plain text.
                return document.OuterXml;
            }
            else
            {
                // password was already encrypted
                return result;
            }
        }

        /// <summary>
        /// Checks the specified request context is authorized to get the system setting.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        public void CheckGetPermission(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
        }

        /// <summary>
        /// Checks the specified request context is authorized to set the system setting.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        public void CheckSetPermission(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
        }

        #endregion ISystemSettingManager Members
    }
}
