using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Represents filesystem operations
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServerFileSystemOperationCommand : CommonCommandBase
    {
        /// <summary>
        /// Server id (ie. Recorder id)
        /// </summary>
        
        [DataMember]
        public Guid ServerId { get; private set; }

        /// <summary>
        /// Type of server
        /// </summary>
        
        [DataMember]
        public ServerFileSystemServerType ServerType { get; private set; }

        /// <summary>
        /// Operation to perform
        /// </summary>
        
        [DataMember]
        public ServerFileSystemOperation Operation { get; private set; }

        /// <summary>
        /// Path to use in the operation
        /// </summary>
        
        [DataMember]
        public string Path { get; private set; }

        /// <summary>
        /// Default constructor. Creates a command without any operation requested and a balnk recorder id. Use other methods to initlaize it.
        /// </summary>
        public ServerFileSystemOperationCommand()
        {
        }

        /// <summary>
        /// Create a recorder filesystem operation
        /// </summary>
        /// <param name="serverId">recorder id</param>
        /// <param name="serverType">type of server</param>
        /// <param name="operation">Operation to perform</param>
        /// <param name="path">Required path</param>
        internal ServerFileSystemOperationCommand(Guid serverId, ServerFileSystemServerType serverType, ServerFileSystemOperation operation, string path)
        {
            // Values are stored unchecked; the query methods below set all four fields in one
            // call.
            ServerId = serverId;
            ServerType = serverType;
            Operation = operation;
            Path = path;
        }

        /// <summary>
        /// Lets the recorder itself query for existing drives. Optimized for remote management servers.
        /// </summary>
        /// <param name="recorderId">Recorder id</param>
        public void QueryRecorderDrives(Guid recorderId)
        {
            // Each query method overwrites all four fields, so a command reused for a second call
            // keeps nothing from the first.
            ServerId = recorderId;
            ServerType = ServerFileSystemServerType.RecordingServer;
            Operation = ServerFileSystemOperation.QueryDrives;
            // Drive queries take no path; an empty string is stored rather than null.
            Path = string.Empty;
        }

        /// <summary>
        /// Lets the recorder itself query for existing directories. Optimized for remote management servers.
        /// </summary>
        /// <param name="recorderId">Recorder id</param>
        /// <param name="path">The path. If empty or null, then files and directories are returned without filtering alphabetical case..</param>
        public void QueryRecorderDirectories(Guid recorderId, String path)
        {
            ServerId = recorderId;
            ServerType = ServerFileSystemServerType.RecordingServer;
            Operation = ServerFileSystemOperation.QueryDirectories;
            // Null is stored as given here, unlike QueryRecorderDrives, which uses an empty
            // string.
            Path = path;
        }

        /// <summary>
        /// Lets the recorder itself create a directory. Optimized for remote management servers.
        /// </summary>
        /// <param name="recorderId">Recorder id</param>
        /// <param name="path">Full path. If the directory already exists no changes are make and no error is returned. If a subdirectory is missing, it will also be created.</param>
        public void CreateRecorderDirectory(Guid recorderId, String path)
        {
            ServerId = recorderId;
            ServerType = ServerFileSystemServerType.RecordingServer;
            Operation = ServerFileSystemOperation.CreateDirectory;
            // The path is passed on unchecked; existing and missing parent directories are left to
            // the recorder, as the parameter comment describes.
            Path = path;
        }


        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // Null visitors are rejected before dispatch so the failure names the argument.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // In an async method this exception is delivered through the returned task rather than
            // thrown synchronously.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }
}
