using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using VideoOS.Management.Common;
using VideoOS.Management.Server.DB;
using System.ServiceProcess;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This file has .Net attribute settings for the RecordingServerService
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
                     InstanceContextMode = InstanceContextMode.PerCall,
                     UseSynchronizationContext = false)]
    internal class RecordingServerService : GeminiWebServiceBase, IRecordingServerService
    {
        /// <summary>
        /// Get all recording servers, correct for the specified server group.
        /// </summary>
        /// <param name="serverGroupId">
        /// Server group that the recording servers are members of.
        /// </param>
        /// <returns>
        /// An array of recording server objects.
        /// The array is empty if there are no recording servers.
        /// </returns>
        public RecordingServerOld[] QueryRecordingServers(string serverGroupId)
        {
            try
            {
                // Every web method follows the same frame: record the call and its parameters,
                // enter, do the work, and let the finally block leave, so enter and leave stay
                // paired on success and on failure.
                MethodInformation callInfo = new MethodInformation("QueryRecordingServers");
                callInfo.AddParameter("serverGroupId", serverGroupId);
                // EnterWebMethod comes before any work, so the call is recorded before the lookup
                // can throw.
                EnterWebMethod(callInfo);

                // The group id is passed on to the data layer, which decides how it limits the
                // result.
                return RecordingServerOld.QueryRecordingServers(RequestContext, serverGroupId);
            }
            catch (Exception e)
            {
                // Any exception is passed through HandleException and the result is thrown, so
                // callers receive what it returns rather than the raw exception.
                throw HandleException(e);
            }
            finally
            {
                // This runs on success, on a thrown exception and on an early return, so each
                // EnterWebMethod gets exactly one LeaveWebMethod.
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Get a recording server, correct for the specified server group.
        /// </summary>
        /// <param name="serverGroupId">
        /// Server group that the recording server is member of.
        /// </param>
        /// <param name="recordingServerId">
        /// Id of recording server.
        /// </param>
        /// <returns>
        /// If the recording server does not exist, the return is null.
        /// </returns>
        public RecordingServerOld QueryRecordingServerById(string serverGroupId, string recordingServerId)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("QueryRecordingServerById");
                callInfo.AddParameter("serverGroupId", serverGroupId);
                callInfo.AddParameter("recordingServerId", recordingServerId);
                EnterWebMethod(callInfo);


                // Only the recording server id goes to the data layer here; the group id is logged
                // with the call but does not take part in the lookup.
                return RecordingServerOld.QueryRecordingServer(RequestContext, recordingServerId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Get a recording server, correct for the specified server group.
        /// </summary>
        /// <param name="serverGroupId">
        /// Server group that the recording server is member of.
        /// </param>
        /// <param name="recordingServerName">
        /// Name of recording server.
        /// </param>
        /// <returns>
        /// If the recording server does not exist, the return is null.
        /// </returns>
        public RecordingServerOld QueryRecordingServerByName(string serverGroupId, string recordingServerName)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("QueryRecordingServerByName");
                callInfo.AddParameter("serverGroupId", serverGroupId);
                callInfo.AddParameter("recordingServerName", recordingServerName);
                EnterWebMethod(callInfo);

                // Unlike the lookup by id, the name lookup passes the group id, because a name is
                // resolved within a server group.
                return RecordingServerOld.QueryRecordingServerByName(RequestContext, serverGroupId, recordingServerName);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Update recording server
        /// As a part of this operation, the system takes a database lock on the RecordingServer.
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        /// <param name="recordingServerName">
        /// New name of recording server
        /// </param>
        /// <param name="description">
        /// New description of recording server
        /// </param>
        /// <returns>
        /// Updated recording server object
        /// </returns>
        public RecordingServerOld UpdateRecordingServer(string recordingServerId, string recordingServerName, string description)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("UpdateRecordingServer");
                callInfo.AddParameter("recordingServerId", recordingServerId);
                callInfo.AddParameter("recordingServerName", recordingServerName);
                callInfo.AddParameter("description", description);
                EnterWebMethod(callInfo);

                // The data layer takes the database lock described above; this method adds no
                // locking of its own.
                return RecordingServerOld.UpdateRecordingServer(RequestContext, recordingServerId, recordingServerName, description);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Move recording server to another recording server group
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        /// <param name="serverGroupId">
        /// Id of new recording server group
        /// </param>
        public void MoveRecordingServer(string recordingServerId, string serverGroupId)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("MoveRecordingServer");
                callInfo.AddParameter("recordingServerId", recordingServerId);
                callInfo.AddParameter("serverGroupId", serverGroupId);
                EnterWebMethod(callInfo);

                // The move is carried out entirely by the data layer; this method only records the
                // call and translates any exception.
                RecordingServerOld.MoveRecordingServer(RequestContext, recordingServerId, serverGroupId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Get recording server information
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        /// <returns>
        /// Recording server information object
        /// </returns>
        public RecordingServerInformationOld GetRecordingServerInformation(string recordingServerId)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("GetRecordingServerInformation");
                callInfo.AddParameter("recordingServerId", recordingServerId);
                EnterWebMethod(callInfo);


                return RecordingServerInformationOld.GetRecordingServerInformation(RequestContext, recordingServerId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Get all hardware drivers on recording server
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        /// <returns>
        /// Array of hardware driver objects
        /// The array is empty if there are no hardware drivers
        /// </returns>
        public HardwareDriverOld[] QueryRecordingServerHardwareDrivers(string recordingServerId)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("QueryRecordingServerHardwareDrivers");
                callInfo.AddParameter("recordingServerId", recordingServerId);
                EnterWebMethod(callInfo);

                // Only active hardware drivers are returned, so a driver known to the system but
                // not active does not show up here.
                return HardwareDriverOld.QueryActiveHardwareDrivers(RequestContext, recordingServerId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Get hardware driver on recording server
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        /// <param name="driverId">
        /// Id of driver
        /// </param>
        /// <returns>
        /// Hardware driver object
        /// If the hardware driver does not exist, the return object is null
        /// </returns>
        public HardwareDriverOld QueryHardwareDriver(string recordingServerId, string driverId)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("QueryHardwareDriver");
                callInfo.AddParameter("recordingServerId", recordingServerId);
                callInfo.AddParameter("driverId", driverId);
                EnterWebMethod(callInfo);


                // This lookup also goes through the active drivers, so an inactive driver gives
                // the same result as one that does not exist.
                return HardwareDriverOld.QueryActiveHardwareDriver(RequestContext, recordingServerId, driverId);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Get the status of recording server windows service.
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        /// <returns>
        /// ServiceControllerStatus.Stopped = 1,
        /// ServiceControllerStatus.StartPending = 2,
        /// ServiceControllerStatus.StopPending = 3,
        /// ServiceControllerStatus.Running = 4,
        /// ServiceControllerStatus.ContinuePending = 5,
        /// ServiceControllerStatus.PausePending = 6,
        /// ServiceControllerStatus.Paused = 7
        /// </returns>
        public ServiceControllerStatus GetRecordingServerServiceStatus(string recordingServerId)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation("GetRecordingServerServiceStatus");
                callInfo.AddParameter("recordingServerId", recordingServerId);
                EnterWebMethod(callInfo);

                // The id is checked and may be rewritten in place through ref before it is used,
                // so the permission check and the status query see the same form of it.
                Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);
                // Reading the service status needs read permission on the recording server, and it
                // is checked after validation so the check sees the validated id.
                RequestContext.GetService<SecurityManagerService>().CheckPermission(RequestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", recordingServerId);
                // The value is the standard ServiceControllerStatus enumeration, with the numeric
                // values listed in the summary above.
                return RecordingServerServiceController.GetRecordingServerServiceStatus(RequestContext, recordingServerId);
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        
        /// <summary>
        /// Start, stop, pause, resume the recording server's windows service.
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        /// <param name="operation">
        /// Specific service operation.
        /// </param>
        private void SetRecordingServerServiceStatus(string recordingServerId, RecordingServerServiceController.ServiceControllerOpr operation)
        {
            // All four public start, stop, pause and resume methods go through this one private
            // method, so validation, the permission check and logging are written once.
            try
            {
                MethodInformation callInfo = new MethodInformation("SetRecordingServerServiceStatus");
                callInfo.AddParameter("recordingServerId", recordingServerId);
                // The operation is logged with the call, so the log shows which of the four
                // actions was asked for even though every action logs under one method name.
                callInfo.AddParameter("operation", operation);
                EnterWebMethod(callInfo);

                // The id is validated before the permission check, as in the status query, so both
                // calls use the same form of the id.
                Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);
                // Changing the service state needs write permission, which is stronger than the
                // read permission the status query asks for.
                RequestContext.GetService<SecurityManagerService>().CheckPermission(RequestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_WRITE", recordingServerId);
                RecordingServerServiceController.SetRecordingServerServiceStatus(RequestContext, recordingServerId, operation);
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Start recording server service.
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        public void StartRecordingServerService(string recordingServerId)
        {
            // This maps directly to the shared private method, so start follows the same
            // validation and permission rules as the other operations.
            SetRecordingServerServiceStatus(recordingServerId, RecordingServerServiceController.ServiceControllerOpr.Start);
        }
        
        /// <summary>
        /// Stop recording server service.
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        public void StopRecordingServerService(string recordingServerId)
        {
            SetRecordingServerServiceStatus(recordingServerId, RecordingServerServiceController.ServiceControllerOpr.Stop);
        }

        /// <summary>
        /// Pause recording server service.
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        public void PauseRecordingServerService(string recordingServerId)
        {
            SetRecordingServerServiceStatus(recordingServerId, RecordingServerServiceController.ServiceControllerOpr.Pause);
        }

        /// <summary>
        /// Resume recording server service.
        /// </summary>
        /// <param name="recordingServerId">
        /// Id of recording server
        /// </param>
        public void ResumeRecordingServerService(string recordingServerId)
        {
            SetRecordingServerServiceStatus(recordingServerId, RecordingServerServiceController.ServiceControllerOpr.Resume);
        }
    }
}
