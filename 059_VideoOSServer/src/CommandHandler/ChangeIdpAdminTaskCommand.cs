/*
 * Turns a task XML string into a command that carries one user identifier, read from the task's
 * "id" node after the base fields.
 */
using System.Xml.XPath;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class ChangeIdpAdminTaskCommand : SystemTaskCommandBase
    {
        public string UserId { get; private set; }

        public ChangeIdpAdminTaskCommand(string taskXml) : base(taskXml)
        {
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);

            UserId = ReadTaskStringNodeValue(taskNode, "id");
        }
    }
}
