/*
 * Builds a database task command from task XML. CreateCommandFromXml parses the text, finds the
 * top-level task element and picks a subclass from its type attribute. It then sets TaskType (plus
 * Permanent for mount, unmount and truncate) and calls Initialize. Initialize first lets the base
 * read its own values, then reads RecorderId and StorageId from the idRecorder and idStorage
 * nodes.
 */
using System;
using System.IO;
using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
	internal abstract class DatabaseTaskCommandBase : TaskCommandBase
	{
		/// <summary>
		/// The private setter means only code in this class, here the factory's object
		/// initializers, can set the task type.
		/// </summary>
		public TaskType TaskType { get; private set; }

		public Guid RecorderId { get; private set; }

		public Guid StorageId { get; private set; }

		protected DatabaseTaskCommandBase(string taskXml)
			: base(taskXml)
		{
		}

		protected override void Initialize(XPathNavigator taskNode)
		{
			base.Initialize(taskNode);
			RecorderId = ReadTaskGuidNodeValue(taskNode, "idRecorder");
			StorageId = ReadTaskGuidNodeValue(taskNode, "idStorage");
		}

		/// <summary>
		/// Create command from xml.
		/// </summary>
		/// <param name="taskXml">The xml.</param>
		/// <returns>New instance.</returns>
		public static DatabaseTaskCommandBase CreateCommandFromXml(string taskXml)
		{
			if (taskXml == null)
			{
				throw new ArgumentNullException("taskXml");
			}

			DatabaseTaskCommandBase taskCommand;
			using (StringReader sr = new StringReader(taskXml))
			{
				XPathDocument doc = new XPathDocument(sr);
				XPathNavigator nav = doc.CreateNavigator();
				// Only a task element at the root of the document is found. A task nested deeper
				// leads to the InvalidTaskXmlException below.
				XPathNavigator taskNode = nav.SelectSingleNode("task");
				if (taskNode == null)
				{
					throw new InvalidTaskXmlException($"The task xml contains no 'task' node. Xml: {taskXml}");
				}

				// A missing type attribute yields an empty string, which falls to the default case
				// and throws NotSupportedException.
				string type = taskNode.GetAttribute("type", string.Empty);
				switch (type)
				{
					case "Database.DeleteStorage":
						// The object initializer runs before Initialize, so TaskType is already
						// set while the node is being read.
						taskCommand = new DatabaseDeleteStorageCommand(taskXml)
						{
							TaskType = TaskType.DeleteStorage
						};
						taskCommand.Initialize(taskNode);
						break;
					case "Database.MoveStorage":
						taskCommand = new DatabaseMoveStorageCommand(taskXml)
						{
							TaskType = TaskType.MoveStorage
						};
						taskCommand.Initialize(taskNode);
						break;
					case "Database.DeleteArchive":
						taskCommand = new DatabaseDeleteArchiveCommand(taskXml)
						{
							TaskType = TaskType.DeleteArchive
						};
						taskCommand.Initialize(taskNode);
						break;
					case "Database.UnmountArchive":
						taskCommand = new DatabaseUnmountArchiveCommand(taskXml)
						{
							TaskType = TaskType.UnmountArchive,
							Permanent = true
						};
						taskCommand.Initialize(taskNode);
						break;
					case "Database.MountArchive":
						taskCommand = new DatabaseMountArchiveCommand(taskXml)
						{
							TaskType = TaskType.MountArchive,
							Permanent = true
						};
						taskCommand.Initialize(taskNode);
						break;
					case "Database.MoveArchive":
						taskCommand = new DatabaseMoveArchiveCommand(taskXml)
						{
							TaskType = TaskType.MoveArchive
						};
						taskCommand.Initialize(taskNode);
						break;
					// The XML type name speaks of truncating device storage, but the class and
					// TaskType created are both named for emptying a device.
					case "Database.TruncateDeviceStorage":
						taskCommand = new DatabaseEmptyDeviceCommand(taskXml)
						{
							TaskType = TaskType.EmptyDevice,
							Permanent = true
						};
						taskCommand.Initialize(taskNode);
						break;
					case "Database.MoveDeviceDb":
						taskCommand = new DatabaseMoveDeviceCommand(taskXml)
						{
							TaskType = TaskType.MoveDevice
						};
						taskCommand.Initialize(taskNode);
						break;
					case "Database.SetEncryptionPassword":
						taskCommand = new DatabaseSetEncryptionPasswordCommand(taskXml)
						{
							TaskType = TaskType.SetEncryptionPassword
						};
						taskCommand.Initialize(taskNode);
						break;
					case "Database.SetEncryptionMethod":
						taskCommand = new DatabaseSetEncryptionMethodCommand(taskXml)
						{
							TaskType = TaskType.SetEncryptionMethod
						};
						taskCommand.Initialize(taskNode);
						break;
					default:
						throw new NotSupportedException("The task type is not supported. Type: " + type);
				}
			}
			return taskCommand;
		}
	}
}
