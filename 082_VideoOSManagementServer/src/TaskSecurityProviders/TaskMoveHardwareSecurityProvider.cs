/*
 * Controls visibility of hardware move tasks. The caller needs GENERIC_READ on the hardware in the
 * hardware namespace, and on both the source and destination recording servers in the recording
 * server namespace. The three ids come from the task properties hardwareId, sourceRecorderId and
 * destinationRecorderId. Stopping is not supported.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskMoveHardwareSecurityProvider : ITaskSecurityProvider
    {
        /// <summary>
        /// The nested checks stop at the first refusal, so later properties are not read for that
        /// task. Example: with read on the hardware and the source server but not the destination,
        /// the task is skipped after the third query. Lazy, in input order.
        /// </summary>
        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            foreach (Task task in tasks)
            {
                string hardwareId = task.TaskProperties.GetValue("hardwareId");
                if (securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_READ", hardwareId))
                {
                    string sourceRecorderId = task.TaskProperties.GetValue("sourceRecorderId");
                    if (securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", sourceRecorderId))
                    {
                        string destinationRecorderId = task.TaskProperties.GetValue("destinationRecorderId");
                        if (securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", destinationRecorderId))
                        {
                            yield return task;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same three checks in the same order, returning false at the first that fails
        /// and true only when all three pass.
        /// </summary>
        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string hardwareId = task.TaskProperties.GetValue("hardwareId");
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_READ", hardwareId))
            {
                return false;
            }
            string sourceRecorderId = task.TaskProperties.GetValue("sourceRecorderId");
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", sourceRecorderId))
            {
                return false;
            }
            string destinationRecorderId = task.TaskProperties.GetValue("destinationRecorderId");
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", destinationRecorderId))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks run in the order hardware, source server, destination server, and each id is read
        /// just before its own check. Unlike CanRead, a denial is reported through the security
        /// manager's checking call rather than a return value.
        /// </summary>
        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string hardwareId = task.TaskProperties.GetValue("hardwareId");
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_READ", hardwareId);
            string sourceRecorderId = task.TaskProperties.GetValue("sourceRecorderId");
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", sourceRecorderId);
            string destinationRecorderId = task.TaskProperties.GetValue("destinationRecorderId");
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", destinationRecorderId);
        }

        /// <summary>
        /// Throws NotSupportedException for every task.
        /// </summary>
        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new System.NotSupportedException();
        }
    }
}
