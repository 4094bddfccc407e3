/*
 * Reads the encryption method named in a set-encryption-method task and converts it into a
 * DatabaseEncryptionMethod value.
 */
namespace VideoOS.Recorder
{
    using System;
    using System.Xml.XPath;

    internal sealed class DatabaseSetEncryptionMethodCommand : DatabaseTaskCommandBase
    {
        public DatabaseEncryptionMethod Method { get; private set; }

        public DatabaseSetEncryptionMethodCommand(string taskXml)
            : base(taskXml)
        {
            this.MaxRetryCount = -1;
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            // Enum.Parse is case-sensitive and throws ArgumentException for unknown names. Numeric
            // text such as "7" is also accepted and can yield a value that no enum member defines.
            this.Method = (DatabaseEncryptionMethod)Enum.Parse(typeof(DatabaseEncryptionMethod), ReadTaskStringNodeValue(taskNode, "encryptionMethod"));
        }
    }
}
