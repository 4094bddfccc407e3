/*
 * Turns a server task into a runnable command by reading the "type" attribute of the root "task"
 * element in its XML. The type prefix then chooses the database or edge command parser, and each
 * parser receives the full XML again.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Tasks;

namespace VideoOS.Recorder
{
    /// <summary>
    /// For Recorder server
    /// </summary>
    internal sealed class RecorderTaskCommandFactory : ITaskCommandFactory
    {
        /// <summary>
        /// Exact, case-sensitive matches against this list produce no command at all.
        /// </summary>
        private static readonly string[] InformationalTasks = { "Database.Archiving", "Database.Repairing2" };

        private ILogger logger;

        public RecorderTaskCommandFactory(ILogger logger)
        {
            if (logger == null)
                throw new ArgumentNullException(nameof(logger));
            this.logger = logger;
        }

        public TaskCommandBase CreateTaskCommand(ServerTaskDto task)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            using (TextReader textReader = new StringReader(task.TaskXml))
            {
                var xmlDocument = new XPathDocument(textReader);
                var nav = xmlDocument.CreateNavigator();
                nav = nav.SelectSingleNode("task");
                // If the element has no "type" attribute, XPathNavigator returns an empty string,
                // which matches no branch and ends in NotSupportedException.
                var type = nav.GetAttribute("type", string.Empty);

                // A null return means "nothing to run" rather than an error, so callers must
                // handle null.
                if (InformationalTasks.Contains(type))
                    return null;

                // The prefix test ignores case: "database.MoveStorage" and "Database.MoveStorage"
                // both take this branch.
                if (type.StartsWith("Database.", StringComparison.OrdinalIgnoreCase))
                {
                    return DatabaseTaskCommandBase.CreateCommandFromXml(task.TaskXml);
                }
                else if (type.StartsWith("Edge.", StringComparison.OrdinalIgnoreCase))
                {
                    // The second argument is true only when the task's Status string equals "4",
                    // compared without regard to case.
                    return EdgeTaskCommandBase.CreateCommandFromXml(task.TaskXml, task.Status.Equals("4", StringComparison.OrdinalIgnoreCase));
                }

                // The unsupported type is logged before the throw so that its value is recorded,
                // because the exception message leaves it out.
                logger.LogError("The task type specified in the task is not supported. Type: {TaskType}", type);
                throw new NotSupportedException("The task type specified in the task is not supported");
            }
        }
    }
}
