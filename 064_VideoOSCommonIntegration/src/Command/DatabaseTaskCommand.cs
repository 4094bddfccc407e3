using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Encapsulates a task command of type Database.*
    /// </summary>
    public abstract class DatabaseTaskCommandBase : TaskCommandBase
    {
        /// <summary>
        /// Returs the type of the task
        /// </summary>
        public TaskType TaskType { get; private set; }

        /// <summary>
        /// The id of the recorder the task applies to
        /// </summary>
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// The id of the source storage the task applies to
        /// </summary>
        public Guid StorageId { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseTaskCommandBase"/> class.
        /// </summary>
        /// <param name="taskXml">The task that should be performed</param>
        protected DatabaseTaskCommandBase(string taskXml)
            : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the state of the object from the task xml
        /// </summary>
        /// <param name="taskNode">The task node in the task xml</param>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // The base reads the common task fields first; the ids below are required nodes and
            // throw if missing.
            base.Initialize(taskNode);
            RecorderId = ReadTaskGuidNodeValue(taskNode, "target");
            StorageId = ReadTaskGuidNodeValue(taskNode, "idStorage");
        }

        /// <summary>
        /// Constructs a command object from the task xml.
        /// </summary>
        /// <param name="taskXml">The task xml to parse</param>
        /// <returns>A instance of a sub class of <see cref="DatabaseTaskCommandBase"/></returns>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        public static DatabaseTaskCommandBase CreateCommandFromXml(string taskXml)
        {
            // Only null is rejected here; malformed xml fails inside the XPathDocument
            // constructor.
            if (taskXml == null)
                throw new ArgumentNullException("taskXml");

            DatabaseTaskCommandBase databaseTaskCommand;
            using (StringReader sr = new StringReader(taskXml))
            {
                XPathDocument doc = new XPathDocument(sr);
                XPathNavigator nav = doc.CreateNavigator();

                // The path is relative to the document root, so the task element must be the root
                // element.
                XPathNavigator taskNode = nav.SelectSingleNode("task");
                if (taskNode == null)
                {
                    throw new InvalidTaskXmlException("The task xml contains no 'task' node. Xml: " + taskXml);
                }
                // A missing type attribute yields an empty string and reaches the default branch.
                string type = taskNode.GetAttribute("type", string.Empty);

                // Each case sets TaskType before Initialize, so subclass initialisation can
                // already see the type.
                switch (type)
                {
                    case "Database.DeleteStorage":
                        {
                            databaseTaskCommand = new DatabaseDeleteStorageCommand(taskXml);
                            // TaskType has a private setter, which is why this factory in the base
                            // class is the only place that sets it.
                            databaseTaskCommand.TaskType = TaskType.DeleteStorage;
                            databaseTaskCommand.Initialize(taskNode);
                            break;
                        }
                    case "Database.MoveStorage":
                        {
                            databaseTaskCommand = new DatabaseMoveStorageCommand(taskXml);
                            databaseTaskCommand.TaskType = TaskType.MoveStorage;
                            databaseTaskCommand.Initialize(taskNode);
                            break;
                        }
                    case "Database.DeleteArchive":
                        {
                            databaseTaskCommand = new DatabaseDeleteArchiveCommand(taskXml);
                            databaseTaskCommand.TaskType = TaskType.DeleteArchive;
                            databaseTaskCommand.Initialize(taskNode);
                            break;
                        }
                    case "Database.MoveArchive":
                        {
                            databaseTaskCommand = new DatabaseMoveArchiveCommand(taskXml);
                            databaseTaskCommand.TaskType = TaskType.MoveArchive;
                            databaseTaskCommand.Initialize(taskNode);
                            break;
                        }
                    case "Database.TruncateDeviceStorage":
                        {
                            databaseTaskCommand = new DatabaseEmptyDeviceCommand(taskXml);
                            databaseTaskCommand.TaskType = TaskType.TruncateDeviceStorage;
                            databaseTaskCommand.Initialize(taskNode);
                            break;
                        }
                    case "Database.MoveDeviceDb":
                        {
                            databaseTaskCommand = new DatabaseMoveDeviceCommand(taskXml);
                            databaseTaskCommand.TaskType = TaskType.MoveDevice;
                            databaseTaskCommand.Initialize(taskNode);
                            break;
                        }
                    case "Database.SetEncryptionPassword":
                        {
                            databaseTaskCommand = new DatabaseSetEncryptionPasswordCommand(taskXml);
                            databaseTaskCommand.TaskType = TaskType.SetEncryptionPassword;
                            databaseTaskCommand.Initialize(taskNode);
                            break;
                        }
                    case "Database.SetEncryptionMethod":
                        {
                            databaseTaskCommand = new DatabaseSetEncryptionMethodCommand(taskXml);
                            databaseTaskCommand.TaskType = TaskType.SetEncryptionMethod;
                            databaseTaskCommand.Initialize(taskNode);
                            break;
                        }
                    case "Database.Archiving":
                        {
                            databaseTaskCommand = new DatabaseArchivingCommand(taskXml);
                            databaseTaskCommand.TaskType = TaskType.Archiving;
                            databaseTaskCommand.Initialize(taskNode);
                            break;
                        }
                    case "Database.Repairing":
                        {
                            databaseTaskCommand = new DatabaseRepairingCommand(taskXml);
                            databaseTaskCommand.TaskType = TaskType.Repairing;
                            databaseTaskCommand.Initialize(taskNode);
                            break;
                        }
                    default:
                        // Unknown types raise NotSupportedException rather than
                        // InvalidTaskXmlException, so callers that catch only the latter will not
                        // see them.
                        throw new NotSupportedException("The task type is not supported. Type: " + type);
                }
            }
            // Every branch either assigns or throws, so the variable is always set here.
            return databaseTaskCommand;
        }
    }

    /// <summary>
    /// Encapsulates a task command of type Database.DeleteStorage
    /// </summary>
    public class DatabaseDeleteStorageCommand : DatabaseTaskCommandBase
    {
        /// <summary>
        /// Returns the name of the database to remove
        /// </summary>
        public string StorageName { get; private set; }

        /// <summary>
        /// Returns the path of the database to remove
        /// </summary>
        public string StoragePath { get; private set; }

        /// <summary>
        /// Returns collection of archive storages associated with the database being deleted
        /// </summary>
        public List<DatabaseArchiveInfo> ArchiveStorages { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseDeleteStorageCommand"/> class.
        /// </summary>
        /// <param name="taskXml">The task that should be performed</param>
        public DatabaseDeleteStorageCommand(string taskXml)
            : base(taskXml)
        {
            // The list is created in the constructor so that it is empty rather than null when no
            // archive storages are listed.
            ArchiveStorages = new List<DatabaseArchiveInfo>();
        }

        /// <summary>
        /// Initializes the state of the object from the task xml
        /// </summary>
        /// <param name="taskNode">The task node in the task xml</param>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            StorageName = ReadTaskStringNodeValue(taskNode, "storageName");
            StoragePath = ReadTaskStringNodeValue(taskNode, "storagePath");

            // The archiveStorages node is required even when it has no children; an empty node
            // gives an empty list.
            XPathNavigator archiveStoragesNode = taskNode.SelectSingleNode("archiveStorages");
            if (archiveStoragesNode == null)
            {
                throw new InvalidTaskXmlException("The task xml contains no 'archiveStorages' node. Xml: " + TaskXml);
            }

            // Only direct archiveStorage children are read, in document order.
            XPathNodeIterator nodeIterator = archiveStoragesNode.Select("archiveStorage");
            while (nodeIterator.MoveNext())
            {
                XPathNavigator node = nodeIterator.Current;

                string idString = node.GetAttribute("id", string.Empty);
                // The id is validated before it is used in the Guid constructor, so a bad id gives
                // InvalidTaskXmlException instead of FormatException.
                if (!idString.IsGuid())
                {
                    throw new InvalidTaskXmlException("The 'id' attribute of the archiveStorage node could not be parsed as a guid. Xml: " + TaskXml);
                }

                string name = node.GetAttribute("name", string.Empty);
                if (string.IsNullOrEmpty(name))
                {
                    throw new InvalidTaskXmlException("The name attribute of the archiveStorage node is missing or is empty. Xml: " + TaskXml);
                }

                string path = node.GetAttribute("path", string.Empty);
                if (string.IsNullOrEmpty(path))
                {
                    throw new InvalidTaskXmlException("The path attribute of the archiveStorage node is missing or is empty. Xml: " + TaskXml);
                }

                string folder = node.GetAttribute("folder", string.Empty);
                // This condition tests path, which has already been checked, so an empty folder is
                // accepted and stored as an empty string.
                if (string.IsNullOrEmpty(path))
                {
                    throw new InvalidTaskXmlException("The folder attribute of the archiveStorage node is missing or is empty. Xml: " + TaskXml);
                }

                // Duplicate ids are not detected; every element is added.
                ArchiveStorages.Add(new DatabaseArchiveInfo(new Guid(idString), name, path, folder));
            }
        }
    }

    /// <summary>
    /// Encapsulates a task command of type Database.MoveStorage
    /// </summary>
    public class DatabaseMoveStorageCommand : DatabaseTaskCommandBase
    {
        /// <summary>
        /// Returns the name of the database to move
        /// </summary>
        public string StorageName { get; private set; }

        /// <summary>
        /// Returns the path of the database to move
        /// </summary>
        public string PathSource { get; private set; }

        /// <summary>
        /// Returns the target path
        /// </summary>
        public string PathTarget { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseMoveStorageCommand"/> class.
        /// </summary>
        /// <param name="taskXml">The task that should be performed</param>
        public DatabaseMoveStorageCommand(string taskXml)
            : base(taskXml)
        {
            // Moving storage is allowed more retries than the base class default.
            MaxRetryCount = 5;
        }

        /// <summary>
        /// Initializes the state of the object from the task xml
        /// </summary>
        /// <param name="taskNode">The task node in the task xml</param>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            StorageName = ReadTaskStringNodeValue(taskNode, "storageName");
            PathSource = ReadTaskStringNodeValue(taskNode, "pathSource");
            PathTarget = ReadTaskStringNodeValue(taskNode, "pathTarget");
        }
    }

    /// <summary>
    /// Encapsulates a task command of type Database.DeleteArchive
    /// </summary>
    public class DatabaseDeleteArchiveCommand : DatabaseTaskCommandBase
    {
        /// <summary>
        /// The id of the archive storage to delete
        /// </summary>
        public Guid ArchiveId { get; private set; }

        /// <summary>
        /// The name of the archive storage to delete
        /// </summary>
        public string ArchiveName { get; private set; }

        /// <summary>
        /// The path of the archive storage to delete
        /// </summary>
        public string ArchivePath { get; private set; }

        /// <summary>
        /// The folder of the archive storage to delete
        /// </summary>
        public string ArchiveFolder { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseDeleteArchiveCommand"/> class.
        /// </summary>
        /// <param name="taskXml">The task that should be performed</param>
        public DatabaseDeleteArchiveCommand(string taskXml)
            : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the state of the object from the task xml
        /// </summary>
        /// <param name="taskNode">The task node in the task xml</param>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            ArchiveId = ReadTaskGuidNodeValue(taskNode, "idArchive");
            ArchiveName = ReadTaskStringNodeValue(taskNode, "archiveName");
            ArchivePath = ReadTaskStringNodeValue(taskNode, "archivePath");
            ArchiveFolder = ReadTaskStringNodeValue(taskNode, "archiveFolder");
        }
    }

    /// <summary>
    /// Encapsulates a task command of type Database.MoveArchive
    /// </summary>
    public class DatabaseMoveArchiveCommand : DatabaseTaskCommandBase
    {
        /// <summary>
        /// The id of the archive storage to move
        /// </summary>
        public Guid ArchiveId { get; private set; }

        /// <summary>
        /// The name of the archive storage to move
        /// </summary>
        public string ArchiveName { get; private set; }

        /// <summary>
        /// The source path of the archive
        /// </summary>
        public string PathSource { get; private set; }

        /// <summary>
        /// The target path of the archive
        /// </summary>
        public string PathTarget { get; private set; }

        /// <summary>
        /// The source folder of the archive storage to move
        /// </summary>
        public string FolderSource { get; private set; }

        /// <summary>
        /// The target folder of the archive storage to move
        /// </summary>
        public string FolderTarget { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseMoveArchiveCommand"/> class.
        /// </summary>
        /// <param name="taskXml">The task that should be performed</param>
        public DatabaseMoveArchiveCommand(string taskXml)
            : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the state of the object from the task xml
        /// </summary>
        /// <param name="taskNode">The task node in the task xml</param>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            ArchiveId = ReadTaskGuidNodeValue(taskNode, "idArchive");
            ArchiveName = ReadTaskStringNodeValue(taskNode, "archiveName");
            PathSource = ReadTaskStringNodeValue(taskNode, "pathSource");
            PathTarget = ReadTaskStringNodeValue(taskNode, "pathTarget");
            FolderSource = ReadTaskStringNodeValue(taskNode, "folderSource");
            FolderTarget = ReadTaskStringNodeValue(taskNode, "folderTarget");
        }
    }

    /// <summary>
    /// Encapsulates a task command of type Database.TruncateDeviceStorage
    /// </summary>
    public class DatabaseEmptyDeviceCommand : DatabaseTaskCommandBase
    {
        /// <summary>
        /// Returns the id of the device to remove
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Returns the name of the device to remove
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseEmptyDeviceCommand"/> class.
        /// </summary>
        /// <param name="taskXml">The task that should be performed</param>
        public DatabaseEmptyDeviceCommand(string taskXml)
            : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the state of the object from the task xml
        /// </summary>
        /// <param name="taskNode">The task node in the task xml</param>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            DeviceId = ReadTaskGuidNodeValue(taskNode, "idDevice");
            DeviceName = ReadTaskStringNodeValue(taskNode, "deviceName");
        }
    }

    /// <summary>
    /// Encapsulates a task command of type Database.MoveDeviceDb
    /// </summary>
    public class DatabaseMoveDeviceCommand : DatabaseTaskCommandBase
    {
        /// <summary>
        /// Returns the id of the device to move
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Returns the name of the device to move
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Returns the id of the target db
        /// </summary>
        public Guid TargetStorageId { get; private set; }

        /// <summary>
        /// Returns the flag for moving with data
        /// </summary>
        public bool MoveData { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseMoveDeviceCommand"/> class.
        /// </summary>
        /// <param name="taskXml">The task that should be performed</param>
        public DatabaseMoveDeviceCommand(string taskXml)
            : base(taskXml)
        {
            // Moving a device is given 5 retries.
            MaxRetryCount = 5;
        }

        /// <summary>
        /// Initializes the state of the object from the task xml
        /// </summary>
        /// <param name="taskNode">The task node in the task xml</param>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            DeviceId = ReadTaskGuidNodeValue(taskNode, "idDevice");
            DeviceName = ReadTaskStringNodeValue(taskNode, "deviceName");
            TargetStorageId = ReadTaskGuidNodeValue(taskNode, "idStorageTarget");
            // moveData is required; how its text is parsed is left to ReadTaskBoolNodeValue.
            MoveData = ReadTaskBoolNodeValue(taskNode, "moveData");
        }
    }

    /// <summary>
    /// Encapsulates a task command of type Database.SetEncryptionMethod
    /// </summary>
    public class DatabaseSetEncryptionMethodCommand : DatabaseTaskCommandBase
    {
        /// <summary>
        /// The available encryption methods
        /// </summary>
        public enum EncryptionMethod
        {
            /// <summary>
            /// No encryption
            /// </summary>
            None = 0,

            /// <summary>
            /// Low level encryption
            /// </summary>
            Light = 1,

            /// <summary>
            /// High level encryption
            /// </summary>
            Strong = 2
        }

        /// <summary>
        /// Returns the encryption method to use
        /// </summary>
        public EncryptionMethod Method { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseSetEncryptionMethodCommand"/> class.
        /// </summary>
        /// <param name="taskXml">The task that should be performed</param>
        public DatabaseSetEncryptionMethodCommand(string taskXml)
            : base(taskXml)
        {
            MaxRetryCount = 5;
        }

        /// <summary>
        /// Initializes the state of the object from the task xml
        /// </summary>
        /// <param name="taskNode">The task node in the task xml</param>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            // Enum.Parse is case sensitive and also accepts numeric text, so "2" gives Strong and
            // an undefined number such as "7" is accepted without error; an unknown name throws
            // ArgumentException.
            Method =
                (EncryptionMethod)
                Enum.Parse(
                    typeof(EncryptionMethod),
                    ReadTaskStringNodeValue(taskNode, "encryptionMethod"));
        }
    }

    /// <summary>
    /// Encapsulates a task command of type Database.SetEncryptionPassword
    /// </summary>
    public class DatabaseSetEncryptionPasswordCommand : DatabaseTaskCommandBase
    {
        /// <summary>
        /// Returns the encryption password to use
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseSetEncryptionPasswordCommand"/> class.
        /// </summary>
        /// <param name="taskXml">The task that should be performed</param>
        public DatabaseSetEncryptionPasswordCommand(string taskXml)
            : base(taskXml)
        {
            MaxRetryCount = 5;
        }

        /// <summary>
        /// Initializes the state of the object from the task xml
        /// </summary>
        /// <param name="taskNode">The task node in the task xml</param>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            Password = ReadTaskStringNodeValue(taskNode, "encryptionPassword");
        }
    }

    /// <summary>
    /// Encapsulates a task command of type Database.Archiving
    /// </summary>
    public class DatabaseArchivingCommand : DatabaseTaskCommandBase
    {
        /// <summary>
        /// The source database to use
        /// </summary>
        public Guid SourceStorageId { get; private set; }

        /// <summary>
        /// The target database to use
        /// </summary>
        public Guid TargetStorageId { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseArchivingCommand"/> class.
        /// </summary>
        /// <param name="taskXml">The task that should be performed</param>
        public DatabaseArchivingCommand(string taskXml)
            : base(taskXml)
        {
            MaxRetryCount = 5;
        }

        /// <summary>
        /// Initializes the state of the object from the task xml
        /// </summary>
        /// <param name="taskNode">The task node in the task xml</param>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            SourceStorageId = ReadTaskGuidNodeValue(taskNode, "idStorageSource");
            TargetStorageId = ReadTaskGuidNodeValue(taskNode, "idStorageTarget");
        }
    }

    /// <summary>
    /// Encapsulates a task command of type Database.Repairing
    /// </summary>
    public class DatabaseRepairingCommand : DatabaseTaskCommandBase
    {
        //Since this task contains no parameters it's OK to just leave the default values in the class.

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseRepairingCommand"/> class.
        /// </summary>
        /// <param name="taskXml">The task that should be performed</param>
        public DatabaseRepairingCommand(string taskXml)
            : base(taskXml)
        {
            MaxRetryCount = 5;
        }

        /// <summary>
        /// Initializes the state of the object from the task xml
        /// </summary>
        /// <param name="taskNode">The task node in the task xml</param>
        /// <exception cref="InvalidTaskXmlException">
        /// Thrown if required xml nodes are missing from the task xml
        /// </exception>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Reads only the common fields; the type has no parameters of its own.
            base.Initialize(taskNode);
        }
    }

    /// <summary>
    /// Information about a device that uses the database
    /// </summary>
    public class DatabaseDeviceInfo
    {
        /// <summary>
        /// Returns the id of the device
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Returns the name of the device
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseDeviceInfo"/> class.
        /// </summary>
        /// <param name="id">The id of the device</param>
        /// <param name="name">The name of the device</param>
        public DatabaseDeviceInfo(Guid id, string name)
        {
            Id = id;
            Name = name;
        }
    }

    /// <summary>
    /// Information about an archive storage
    /// </summary>
    public class DatabaseArchiveInfo
    {
        /// <summary>
        /// Returns the id of the archive storage
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Returns the name of the archive storage
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Returns the path of the database or archive
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Returns the subdirectory of the database or archive
        /// </summary>
        public string Folder { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="DatabaseArchiveInfo"/> class.
        /// </summary>
        /// <param name="id">The id of the archive storage</param>
        /// <param name="name">The name of the archive storage</param>
        /// <param name="path">The path of the database or archive</param>
        /// <param name="folder">The subdirectory of the database or archive</param>
        public DatabaseArchiveInfo(Guid id, string name, string path, string folder)
        {
            Id = id;
            Name = name;
            Path = path;
            Folder = folder;
        }
    }
}
