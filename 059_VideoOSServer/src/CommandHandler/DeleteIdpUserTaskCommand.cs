/*
 * Turns task XML into a command that holds the identifier of the user to delete, read from the
 * "id" node once the base class has read its own fields.
 */
using System.Xml.XPath;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class DeleteIdpUserTaskCommand : SystemTaskCommandBase
    {
        public string UserId { get; private set; }

        public DeleteIdpUserTaskCommand(string taskXml) : base(taskXml)
        {
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);

            UserId = ReadTaskStringNodeValue(taskNode, "id");
        }
    }
}
