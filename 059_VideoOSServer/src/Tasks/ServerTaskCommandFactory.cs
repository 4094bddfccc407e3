/*
 * Turns a server task's XML into an executable task command, and accepts only system task types.
 */
using System;
using System.IO;
using System.Xml.XPath;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Tasks;
using VideoOS.Server.CommandHandler;
using VideoOS.Common.Integration.Communication;
using Microsoft.Extensions.Logging;

namespace VideoOS.Server.Tasks
{
    internal class ServerTaskCommandFactory : ITaskCommandFactory
    {
        private ILogger logger;
        public ServerTaskCommandFactory(ILogger logger)
        {
            if (logger == null)
                throw new ArgumentNullException("logger");
            
            this.logger = logger;
        }
        public TaskCommandBase CreateTaskCommand(ServerTaskDto task)
        {
            if (task == null)
                throw new ArgumentNullException("task");

            using (StringReader strReader = new StringReader(task.TaskXml))
            {
                XPathDocument doc = new XPathDocument(strReader);

                XPathNavigator nav = doc.CreateNavigator();
                // The root element must be named task; if it is absent, SelectSingleNode returns
                // null and the next line throws NullReferenceException.
                nav = nav.SelectSingleNode("task");
                string taskType = nav.GetAttribute("type", String.Empty);
                // Only types with the case-sensitive prefix System. are handled, by passing the
                // whole XML to SystemTaskCommandBase. A missing type attribute reads as an empty
                // string and so falls through to the log-and-throw path.
                if (taskType.StartsWith("System.", StringComparison.Ordinal))
                    return SystemTaskCommandBase.CreateCommandFromXml(task.TaskXml);

                logger.LogError("The task type specified in the task is not supported. Type: {TaskType}", taskType);
                throw new NotSupportedException("The task type specified in the task is not supported");
            }
        }
    }
}
