using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{

    /// <summary>
    /// Task command to move a device's tables between storages.
    /// </summary>
    public class DatabaseUpgradeTo40MoveDeviceCommand : TaskCommandBase
    {

        /// <summary>
        /// Gets the id of the recorder that is to move the device.
        /// </summary>
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// Gets the storage id of the storage that contains the device to be moved.
        /// </summary>
        public Guid StorageId { get; private set; }

        /// <summary>
        /// Gets the device id of the device to be moved.
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Gets the name of the device to be moved. This is just for diagnostic and logging purposes.
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Gets the path of the directory that contains the tables to be moved.
        /// </summary>
        public string SourcePath { get; set; }



        /// <summary>
        /// Constructs a new <see cref="DatabaseUpgradeTo40MoveDeviceCommand"/>
        /// </summary>
        /// <param name="taskXml">The task xml.</param>
        public DatabaseUpgradeTo40MoveDeviceCommand(string taskXml)
            : base(taskXml)
        {
            // Allows up to five retries of a non-fatal failure.
            MaxRetryCount = 5;
        }


        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);

            // Every field, SourcePath included, is read from the task XML each time the command is
            // initialized.
            RecorderId = ReadTaskGuidNodeValue(taskNode, "idRecorder");
            StorageId = ReadTaskGuidNodeValue(taskNode, "idStorage");
            DeviceId = ReadTaskGuidNodeValue(taskNode, "idDevice");
            DeviceName = ReadTaskStringNodeValue(taskNode, "deviceName");
            SourcePath = ReadTaskStringNodeValue(taskNode, "sourcePath");
        }


        /// <summary>
        /// Creates an instance of <see cref="DatabaseUpgradeTo40MoveDeviceCommand"/> from the specified task xml.
        /// </summary>
        /// <param name="taskXml">The task xml containing the initialization of the returned object.</param>
        /// <returns>An initialized <see cref="DatabaseUpgradeTo40MoveDeviceCommand"/> instance.</returns>
        public static DatabaseUpgradeTo40MoveDeviceCommand CreateCommandFromXml(string taskXml)
        {
            if (taskXml == null)
            {
                throw new ArgumentNullException("taskXml");
            }

            using (StringReader sr = new StringReader(taskXml))
            {
                XPathDocument doc = new XPathDocument(sr);
                XPathNavigator nav = doc.CreateNavigator();
                // Only a root element named exactly "task" is accepted; a different or namespaced
                // root fails here.
                XPathNavigator taskNode = nav.SelectSingleNode("task");
                if (taskNode == null)
                {
                    throw new InvalidTaskXmlException("The task xml contains no 'task' node. Xml: " + taskXml);
                }

                string taskType = taskNode.GetAttribute("type", string.Empty);
                // The type check is ordinal and case-sensitive; any other task type is rejected
                // instead of being built as this command.
                if (taskType == "DatabaseUpgrade.UpgradeTo40MoveDevice")
                {
                    DatabaseUpgradeTo40MoveDeviceCommand command = new DatabaseUpgradeTo40MoveDeviceCommand(taskXml);
                    // Initialize runs after the constructor, so properties are unset until this
                    // call returns.
                    command.Initialize(taskNode);
                    return command;
                }
                throw new NotSupportedException("The task type is not supported. Type: " + taskType);
            }

        }
    }
}
