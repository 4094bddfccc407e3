/*
 * Decides who may see an authorize-recording-server task. The task's recordingServerId property
 * names the recording server, and the caller needs the AUTHORIZE_RECORDING_SERVER permission on
 * that object. CanRead answers yes or no, CheckRead leaves the failure to CheckObjectPermission,
 * and the list overload filters with the single-task check.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    class TaskAuthorizeRecordingServerSecurityProvider : ITaskSecurityProvider
    {
        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            var services = requestContext.GetSecurityManagerService();
            string recordingServerId = task.TaskProperties.GetValue("recordingServerId");

            if (!services.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "AUTHORIZE_RECORDING_SERVER", recordingServerId))
            {
                return false;
            }

            return true;
        }

        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            var services = requestContext.GetSecurityManagerService();
            string recordingServerId = task.TaskProperties.GetValue("recordingServerId");

            // Nothing is returned; a denial is whatever CheckObjectPermission raises.
            services.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "AUTHORIZE_RECORDING_SERVER", recordingServerId);
        }

        /// <summary>
        /// The tasks that the single-task check lets the caller read.
        /// </summary>
        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            // The filter is lazy: each task's permission is checked only when the sequence is
            // enumerated, and checked again on every enumeration.
            return tasks.Where(task => ((ITaskSecurityProvider)this).CanRead(requestContext, task));
        }

        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            // Stopping these tasks is not supported through this provider.
            throw new System.NotSupportedException();
        }
    }
}
