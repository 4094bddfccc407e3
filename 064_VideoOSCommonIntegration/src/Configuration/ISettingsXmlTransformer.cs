namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Encrypts, decrypts or otherwise transforms the values of the encrypted settings of a
    /// settings xml, leaving the rest of the text as it is.
    /// </summary>
    public interface ISettingsXmlTransformer
    {
        string Encrypt(string settingsXml, System.Func<string, string> encryptFunc);
        string Decrypt(string settingsXml, System.Func<string, string> decryptFunc);
        string Transform(string settingsXml, System.Func<string, string> transformFunc);
    }
}
