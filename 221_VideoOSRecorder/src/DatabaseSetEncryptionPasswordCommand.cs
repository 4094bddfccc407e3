/*
 * Reads the encryption password from a set-encryption-password task's encryptionPassword element
 * and keeps it as a string. The constructor sets the inherited retry limit to -1.
 */
namespace VideoOS.Recorder
{
    using System.Xml.XPath;

    internal sealed class DatabaseSetEncryptionPasswordCommand : DatabaseTaskCommandBase
    {
        public string Password { get; private set; }

        public DatabaseSetEncryptionPasswordCommand(string taskXml)
            : base(taskXml)
        {
            this.MaxRetryCount = -1;
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            this.Password = ReadTaskStringNodeValue(taskNode, "encryptionPassword");
        }
    }
}
