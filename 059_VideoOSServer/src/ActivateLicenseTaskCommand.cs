using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    /// <summary>
    /// Activate license task command.
    /// </summary>
    internal sealed class ActivateLicenseTaskCommand : SystemTaskCommandBase
    {
        /// <summary>
        /// Username for the armor account.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Password for the armor account.
        /// </summary>
        public string Password { get; private set; }


        /// <summary>
        /// Constructor
        /// </summary>
        public ActivateLicenseTaskCommand(string taskXml) : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the derived object with data from XML
        /// </summary>
        /// <param name="taskNode">The parent node that holds the contents, as an XPathNavigator</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base fields load before the account credentials.
            base.Initialize(taskNode);

            // Load parameters
            UserName = ReadTaskStringNodeValue(taskNode, "userName");
            Password = ReadTaskStringNodeValue(taskNode, "password");
        }
    }
}
