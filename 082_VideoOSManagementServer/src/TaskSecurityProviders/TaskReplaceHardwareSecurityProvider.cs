/*
 * Controls visibility of hardware replacement tasks. The caller needs GENERIC_READ on the task's
 * hardwareId in the hardware namespace and on its recordingServerId in the recording server
 * namespace. Stopping is not supported.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskReplaceHardwareSecurityProvider : ITaskSecurityProvider
    {
        /// <summary>
        /// Lazy iterator in input order. The recording server property is only read and checked
        /// after the hardware check passes, so a task refused on hardware costs one permission
        /// query. Example: a task whose hardware passes but whose server fails is left out after
        /// two queries.
        /// </summary>
        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            foreach (Task task in tasks)
            {
                string hardwareId = task.TaskProperties.GetValue("hardwareId");
                if (securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_READ", hardwareId))
                {
                    string recordingServerId = task.TaskProperties.GetValue("recordingServerId");
                    if (securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", recordingServerId))
                    {
                        yield return task;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false at the first failing check, and true only when both the hardware and the
        /// recording server pass.
        /// </summary>
        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string hardwareId = task.TaskProperties.GetValue("hardwareId");
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_READ", hardwareId))
            {
                return false;
            }
            string recordingServerId = task.TaskProperties.GetValue("recordingServerId");
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", recordingServerId))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the hardware first and the recording server second, the same order as CanRead.
        /// </summary>
        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string hardwareId = task.TaskProperties.GetValue("hardwareId");
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_READ", hardwareId);
            string recordingServerId = task.TaskProperties.GetValue("recordingServerId");
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", recordingServerId);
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
