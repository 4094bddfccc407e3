using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <remarks>
    /// <para>
    /// &lt;Database.Archiving&gt; task has the following structure:
    /// </para>
    /// <para>
    /// &lt;task type=&quot;Database.Archiving&quot;&gt;
    ///   &lt;idRecorder&gt;ID of recorder&lt;/idRecorder&gt;
    ///   &lt;idStorageSource&gt;ID of source storage object&lt;/idStorageSource&gt;
    ///   &lt;idStorageTarget&gt;ID of target storage object&lt;/idStorageTarget&gt;
    /// &lt;/task&gt;
    /// </para>
    /// <para>
    /// &lt;Database.Repairing2&gt; task has the following structure:
    /// </para>
    /// <para>
    /// &lt;task type=&quot;Database.Repairing2&quot;&gt;
    ///   &lt;idRecorder&gt;ID of recorder&lt;/idRecorder&gt;
    ///   &lt;idStorage&gt;ID of storage for repair&lt;/idStorage&gt;
    /// &lt;/task&gt;
    /// </para>
    /// </remarks>
    public abstract class DatabaseTaskCommandBase : TaskCommandBase
    {
        /// <summary>
        /// Gets the task type (command type to recorder) for the command.
        /// </summary>
        public TaskType TaskType { get; private set; }

        /// <summary>
        /// Gets the &lt;idRecorder&gt; value of the task. This <seealso cref="Guid" /> identifies the recorder that should execute the task.
        /// </summary>
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// Gets the &lt;idStorage&gt; value of the &lt;task&gt; node.
        /// </summary>
        public Guid StorageId { get; private set; }

        protected DatabaseTaskCommandBase(string taskXml)
          : base(taskXml)
        {
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            // The base is initialized before the ids are read so that common task fields are
            // already set.
            base.Initialize(taskNode);

            RecorderId = ReadTaskGuidNodeValue(taskNode, "idRecorder");
            // For archiving tasks, the XML has no idStorage, so StorageId is whatever the reader
            // returns for a missing node.
            StorageId = ReadTaskGuidNodeValue(taskNode, "idStorage");
        }

        public static DatabaseTaskCommandBase CreateCommandFromXml(string taskXml)
        {
            if (taskXml == null)
            {
                throw new ArgumentNullException(nameof(taskXml));
            }

            DatabaseTaskCommandBase taskCommandBase;
            using (StringReader input = new StringReader(taskXml))
            using (XmlReader xmlReader = XmlReader.Create(input, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                XPathNavigator navigator = new XPathDocument(xmlReader).CreateNavigator();
                // Only a root element named "task" is matched; other root names are rejected.
                XPathNavigator taskNode = navigator.SelectSingleNode("task");
                if (taskNode == null)
                {
                    throw new InvalidTaskXmlException("The task xml contains no 'task' node. Xml: " + taskXml);
                }

                string typeAttributeString = taskNode.GetAttribute("type", string.Empty);
                // The type attribute must match exactly, with case-sensitive comparison; a missing
                // attribute gives an empty string and hits the default branch.
                switch (typeAttributeString)
                {
                    case DatabaseArchivingCommand.TaskTypeId:
                        taskCommandBase = new DatabaseArchivingCommand(taskXml);
                        // TaskType is set before Initialize, so overrides can rely on it.
                        taskCommandBase.TaskType = TaskType.ArchivingDatabase;
                        taskCommandBase.Initialize(taskNode);
                        break;

                    case DatabaseRepairingCommand.TaskTypeId:
                        taskCommandBase = new DatabaseRepairingCommand(taskXml);
                        taskCommandBase.TaskType = TaskType.RepairingDatabase;
                        taskCommandBase.Initialize(taskNode);
                        break;

                    default:
                        throw new NotSupportedException("The task type is not supported. Type: " + typeAttributeString);
                }
            }
            return taskCommandBase;
        }
    }
}
