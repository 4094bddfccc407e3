/*
 * Controls who can see add-hardware tasks, per recording server. A task is readable only when the
 * caller holds the AdminHardware permission on the recording server whose id the task stores under
 * "idRecorder". The single, batch and Check variants apply the same test, and CheckStop always
 * throws NotSupportedException.
 */
using System.Collections.Generic;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskAddHardwareSecurityProvider : ITaskSecurityProvider
    {
        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            var securityManagerService = requestContext.GetSecurityManagerService();
            // The id is read from the task's own properties, so each task is judged against its
            // own recorder.
            var recorderId = task.TaskProperties.GetValue("idRecorder");
            if (!securityManagerService.HasObjectPermission(requestContext, Common.SecurityNamespaceIdentifier.RecordingServer, Actions.RecordingServer.AdminHardware, recorderId))
            {
                return false;
            }

            return true;
        }

        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            // This is an iterator. The security service is fetched and the tasks are tested only
            // when the result is enumerated, and again on each new enumeration.
            var securityManagerService = requestContext.GetSecurityManagerService();
            foreach (var task in tasks)
            {
                // Tasks are kept or dropped one by one, so the output can be any subset of the
                // input, in input order.
                var recorderId = task.TaskProperties.GetValue("idRecorder");
                if (securityManagerService.HasObjectPermission(requestContext, Common.SecurityNamespaceIdentifier.RecordingServer, Actions.RecordingServer.AdminHardware, recorderId))
                {
                    yield return task;
                }
            }
        }

        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            var securityManagerService = requestContext.GetSecurityManagerService();
            var recorderId = task.TaskProperties.GetValue("idRecorder");
            securityManagerService.CheckObjectPermission(requestContext, Common.SecurityNamespaceIdentifier.RecordingServer, Actions.RecordingServer.AdminHardware, recorderId);
        }

        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new System.NotSupportedException();
        }
    }
}
