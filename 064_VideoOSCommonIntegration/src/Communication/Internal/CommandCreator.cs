using System;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Common.Integration.Communication.Internal
{
    /// <summary>
    /// Factory methods for creating commands
    /// </summary>
    public abstract class CommandCreator
    {
        /// <summary>
        /// Used for some types of database operations - (internal use - do not use)
        /// </summary>
        public static DatabaseOperationCommand CreateDatabaseOperationCommand(
            DatabaseOperation databaseOperationType, 
            System.Guid recorderId,
            System.Guid storageId, 
            System.Guid archiveId, 
            string path, 
            bool newPath, 
            string archiveDefinition, 
            System.Guid deviceId, 
            System.Guid[] deviceIds, 
            System.Guid[] trackIds,
            bool recursive
            )
        {
            // Passes every argument straight to the command constructor. Which ones matter depends
            // on databaseOperationType, and nothing is checked here.
            return new DatabaseOperationCommand(
                databaseOperationType, 
                recorderId, 
                storageId, 
                archiveId, 
                path, 
                newPath,
                archiveDefinition,
                deviceId,
                deviceIds,
                trackIds,
                recursive
                );
        }

        /// <summary>
        /// Describes one or more RuleActionExecutionRequest objects
        /// </summary>
        /// <param name="sourceId">Specifies the sending client or server</param>
        /// <param name="requests">The rule action execution requests</param>
        /// <param name="senderTimeUtc">The time the client sent the command</param>
        public static ExecuteRuleActionsCommand CreateExecuteRuleActionsCommand(
            System.Guid sourceId,
            RuleActionExecutionRequest[] requests,
            System.DateTime senderTimeUtc
            )
        {
            // senderTimeUtc is expected to be in UTC, but this method does not check its Kind. The
            // requests array is passed on as is, without copying.
            return new ExecuteRuleActionsCommand(sourceId, requests, senderTimeUtc);
        }
        
        /// <summary>
        /// Creates a file system operation command for a server
        /// </summary>
        /// <param name="serverId">Specifies the server</param>
        /// <param name="serverType">Specifies the server type</param>
        /// <param name="operation">Specifies the file system operation</param>
        /// <param name="path">The path to operate on</param>
        public static ServerFileSystemOperationCommand CreateServerFileSystemOperationCommand(
            System.Guid serverId,
            ServerFileSystemServerType serverType, 
            ServerFileSystemOperation operation, 
            string path)
        {
            // Builds a file system operation for the server given by serverId. The path is passed
            // through unchanged and is not checked here.
            return new ServerFileSystemOperationCommand(serverId, serverType, operation, path);
        }

    }
}
