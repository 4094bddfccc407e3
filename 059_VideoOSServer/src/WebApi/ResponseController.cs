/*
 * Receives the recorder's replies to commands over HTTP POST, with one route per reply kind under
 * api/recorders/{serviceid}/responses. Each action rejects a missing body with 400. Otherwise it
 * builds the matching command response object from the model's fields, either through a
 * constructor, a static Create factory, a DTO converter or the model's own ToResponse. It then
 * passes the object to ProcessResponse, which stamps the model's token on it and hands it, with
 * the service id taken from the route, to the communication manager. When the handoff returns
 * normally the action answers 204 with no body, and nothing about the outcome is sent back to the
 * recorder.
 */
using System;
using System.Linq;
using System.Net;
using System.Web.Http;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.WebApi
{
    /// <summary>
    /// API controller responsible for handling responses from the recorder
    /// </summary>
    [RoutePrefix("api/recorders/{serviceid:guid}/responses")]    
    public sealed class ResponseController: ApiController
    {
        /// <summary>
        /// The manager that receives every converted response, set once by the constructor;
        /// ProcessResponse casts it to IServerComm, so the instance supplied must implement that
        /// interface or each response call throws InvalidCastException.
        /// </summary>
        private IRecorderCommManager _communicationManager;

        /// <summary>
        /// The only constructor, and internal, so only code in this assembly or one granted access
        /// can create the controller and supply its manager.
        /// </summary>
        internal ResponseController(IRecorderCommManager communicationManager)
        {
           // No null check is made; a null manager is not noticed here and surfaces as a
           // NullReferenceException on the first response posted.
           _communicationManager = communicationManager;
        }
        
        #region Update Configuration

        /// <summary>
        /// Sets the response on current active command to SuccessResponse, to indicate that the command was successfully completed. 
        /// </summary>
        [HttpPost, Route("success")]
        public IHttpActionResult SuccessResponse(Guid serviceId, [FromBody] SuccessResponseModel model)
        {
            // A missing body binds as null; returning 400 here keeps ProcessResponse from
            // dereferencing model.Token, and the same guard opens every action below.
            if(model == null)
            {
                return BadRequest();
            }
            // This response has no payload of its own, so the token copied in ProcessResponse is
            // all that links it to the command it answers.
            SuccessResponse response = new SuccessResponse();
            ProcessResponse(response, model, serviceId);
            // 204 only confirms the handoff returned; any exception from conversion or
            // ProcessResponse escapes the action instead of reaching this line.
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to BoolResponse, to indicate that the command was successfully completed.
        /// </summary>
        [HttpPost, Route("bool")]
        public IHttpActionResult BoolResponse(Guid serviceId, [FromBody] BoolResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // The single Value from the model is carried into the response unchanged.
            BoolResponse response = new BoolResponse(model.Value);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to ErrorResponse, to indicate that the command failed with an error.
        /// </summary>
        [HttpPost, Route("error")]
        public IHttpActionResult ErrorResponse(Guid serviceId, [FromBody] ErrorResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // Error code, sub error code and message are copied in this order, which must match
            // the ErrorResponse constructor's parameters.
            ErrorResponse response = new ErrorResponse(model.ErrorCode, model.SubErrorCode, model.Message);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to ExceptionResponse, to indicate that the command failed with an exception.
        /// </summary>
        [HttpPost, Route("exception")]
        public IHttpActionResult ExceptionResponse(Guid serviceId, [FromBody] ExceptionResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // The exception data from the model is passed straight through without inspection.
            ExceptionResponse response = new ExceptionResponse(model.Exception);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to FailResponse, to indicate that the command could not be completed.
        /// </summary>
        [HttpPost, Route("fail")]
        public IHttpActionResult FailResponse(Guid serviceId, [FromBody] FailResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // No payload; only the token set later distinguishes one fail reply from another.
            FailResponse response = new FailResponse();
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to TimeoutResponse, to indicate that the command could not be completed
        /// because it took too long to complete.
        /// </summary>
        [HttpPost, Route("timeout")]
        public IHttpActionResult TimeoutResponse(Guid serviceId, [FromBody] TimeoutResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // Payload-less, like the fail reply above; the recorder reports the timeout, this
            // server does not measure it.
            TimeoutResponse response = new TimeoutResponse();
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }        

        /// <summary>
        /// Sets the response on current active command to WarningResponse, to indicate that the command succeeded with a warning.
        /// </summary>
        [HttpPost, Route("warning")]
        public IHttpActionResult WarningResponse(Guid serviceId, [FromBody] WarningResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // Only the warning message travels with this reply; success is implied by its type.
            WarningResponse response = new WarningResponse(model.Message);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to HeartBeatResponse, to indicate that the command is still
        /// working on completing.
        /// </summary>
        [HttpPost, Route("heartbeat")]
        public IHttpActionResult HeartbeatResponse(Guid serviceId, [FromBody] HeartbeatResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // Payload-less; the token alone tells the manager which command is still running.
            HeartBeatResponse response = new HeartBeatResponse();
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to ProgressResponse, to indicate the current progress on slow
        /// operations like file upload.
        /// </summary>
        [HttpPost, Route("progress")]
        public IHttpActionResult ProgressResponse(Guid serviceId, [FromBody] ProgressResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // The model's Progress value is passed as is, with no range check here.
            ProgressResponse response = new ProgressResponse(model.Progress);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to GetAbsolutePtzPositionResponse, to indicate the current position of
        /// pan, tilt and zoom (PTZ) for the specified camera.
        /// </summary>
        [HttpPost, Route("getabsoluteptzposition")]
        public IHttpActionResult GetAbsolutePtzPositionResponse(Guid serviceId, [FromBody] GetAbsolutePtzPositionResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // The type is fully qualified because inside this class the simple name
            // GetAbsolutePtzPositionResponse resolves to this action method, not to the response
            // type with its Create factory.
            GetAbsolutePtzPositionResponse response = VideoOS.Common.Integration.Command.GetAbsolutePtzPositionResponse.Create(model.DeviceId, model.Pan, model.Tilt, model.Zoom);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to HardwareScanProgressResponse.
        /// </summary>
        [HttpPost, Route("hardwarescanprogress")]
        public IHttpActionResult HardwareScanProgressResponse(Guid serviceId, [FromBody] HardwareScanProgressResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // Fully qualified for the same name clash; the scan result XML goes to the factory
            // unparsed.
            HardwareScanProgressResponse response = VideoOS.Common.Integration.Command.HardwareScanProgressResponse.Create(model.ScanResultXml);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to InitializeDiscoveryComponentFailedResponse, to indicate that the discovery component failed to initialize
        /// </summary>
        [HttpPost, Route("initializediscoverycomponentfailed")]
        public IHttpActionResult InitializeDiscoveryComponentFailedResponse(Guid serviceId, [FromBody] InitializeDiscoveryComponentFailedResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // A payload-less reply, built by its constructor since no method name clashes with
            // this type in an expression.
            InitializeDiscoveryComponentFailedResponse response = new InitializeDiscoveryComponentFailedResponse();
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Turns the recorder's report of a released PTZ session into a ReleasePtzSessionResponse
        /// carrying the session's state.
        /// </summary>
        [HttpPost, Route("ptzreleasesession")]
        public IHttpActionResult ReleasePtzSessionResponse(Guid serviceId, [FromBody] PtzReleaseSessionResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Arguments are positional, so their order must match the PtzSessionInfo constructor;
            // two arguments of the same type swapped here would still compile but carry the wrong
            // values.
            PtzSessionInfo ptzSessionInfo = new PtzSessionInfo(model.DeviceId, model.PatrollingProfileId,
                model.ManualPatrollingProfileId, model.OwnerIdentity, model.IsLocked, model.IsAnonymous, model.IsPaused, model.IsActive, model.Priority, model.IsLicensed);
            // Qualified because the action method shares this type's name.
            ReleasePtzSessionResponse response = VideoOS.Common.Integration.Command.ReleasePtzSessionResponse.Create(ptzSessionInfo);

            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Mirrors the release action with the same ten session fields; only the route and the
        /// resulting response type differ.
        /// </summary>
        [HttpPost, Route("ptzreservesession")]
        public IHttpActionResult PtzReserveSessionResponse(Guid serviceId, [FromBody] PtzReserveSessionResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Same positional order as in the release action; a change to PtzSessionInfo's
            // parameters must be made in both places.
            PtzSessionInfo ptzSessionInfo = new PtzSessionInfo(model.DeviceId, model.PatrollingProfileId,
                model.ManualPatrollingProfileId, model.OwnerIdentity, model.IsLocked, model.IsAnonymous, model.IsPaused, model.IsActive, model.Priority, model.IsLicensed);
            // Qualified because the action method shares this type's name.
            PtzReserveSessionResponse response = VideoOS.Common.Integration.Command.PtzReserveSessionResponse.Create(ptzSessionInfo);

            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to RegisterSessionFailedResponse, to indicate that the background communication failed to register the specified session to indicate the progress of the service
        /// </summary>
        [HttpPost, Route("registersessionfailed")]
        public IHttpActionResult RegisterSessionFailedResponse(Guid serviceId, [FromBody] RegisterSessionFailedResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // Payload-less reply; its type alone carries the meaning.
            RegisterSessionFailedResponse response = new RegisterSessionFailedResponse();
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to StartSessionFailedResponse, to indicate that the service failed to start the session with a new session token, thereby discarding the current command and waiting for the next command.
        /// </summary>
        [HttpPost, Route("startsessionfailed")]
        public IHttpActionResult StartSessionFailedResponse(Guid serviceId, [FromBody] StartSessionFailedResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // Payload-less reply; any handling of the current command happens in the manager.
            StartSessionFailedResponse response = new StartSessionFailedResponse();
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }
        #endregion

        #region Hardware discovery

        /// <summary>
        /// Sets the response on current active command to DiscoveryComponentFailedResponse, to indicate an unexpected failure in the service.
        /// </summary>
        [HttpPost, Route("discoverycomponentfailed")]
        public IHttpActionResult DiscoveryComponentFailedResponse(Guid serviceId, [FromBody] DiscoveryComponentFailedResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // Payload-less reply for the discovery component's failure.
            DiscoveryComponentFailedResponse response = new DiscoveryComponentFailedResponse();
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sets the response on current active command to HardwareAlreadyAddedResponse, to indicate that the hardware is already added to the system
        /// </summary>
        [HttpPost, Route("hardwarealreadyadded")]
        public IHttpActionResult HardwareAlreadyAddedResponse(Guid serviceId, [FromBody] HardwareAlreadyAddedResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // Payload-less; the hardware concerned is identified only through the command the
            // token points to.
            HardwareAlreadyAddedResponse response = new HardwareAlreadyAddedResponse();
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Reports hardware that is not supported, carrying product name, product version and an
        /// error code from the recorder.
        /// </summary>
        [HttpPost, Route("hardwareunsupported")]
        public IHttpActionResult HardwareUnsupportedResponse(Guid serviceId, [FromBody] HardwareUnsupportedResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // The three values are passed in constructor order, unvalidated.
            HardwareUnsupportedResponse response = new HardwareUnsupportedResponse(model.ProductName, model.ProductVersion, model.ErrorCode);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Reports a hardware setup failure with an error code and an internal error message.
        /// </summary>
        [HttpPost, Route("hardwaresetuperror")]
        public IHttpActionResult HardwareSetupErrorResponse(Guid serviceId, [FromBody] HardwareSetupErrorResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // ErrorMessageInternal is forwarded as the second argument, after the error code.
            HardwareSetupErrorResponse response = new HardwareSetupErrorResponse(model.ErrorCode, model.ErrorMessageInternal);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Returns the presets read from a device as XML.
        /// </summary>
        [HttpPost, Route("synchronizedevicepresets")]
        public IHttpActionResult SynchronizeDevicePresetsResponse(Guid serviceId, [FromBody] SynchronizeDevicePresetsResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // The XML string is handed over unparsed; any parsing is left to the response or its
            // consumers.
            SynchronizeDevicePresetsResponse response = new SynchronizeDevicePresetsResponse(model.PresetsXml);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Lists the device and track pairs that still have a live table before hardware is moved.
        /// </summary>
        [HttpPost, Route("preparemovehardware")]
        public IHttpActionResult PrepareMoveHardwareResponse(Guid serviceId, [FromBody] PrepareMoveHardwareResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // Each entry becomes a DeviceTrackId of its DeviceId and TrackId; Select is deferred,
            // so the projection runs when the sequence is enumerated, and a null collection throws
            // ArgumentNullException here.
            PrepareMoveHardwareResponse response = new PrepareMoveHardwareResponse(model.DeviceTracksWithLiveTable.Select(t => new DeviceTrackId(t.DeviceId, t.TrackId)));
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        #endregion

        #region Database

        /// <summary>
        /// Returns disk usage from the recorder's database, converted from its DTO form.
        /// </summary>
        [HttpPost, Route("databasediskusage")]
        public IHttpActionResult DatabaseResponseDiskUsage(Guid serviceId, [FromBody] DatabaseResponseDiskUsageModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // The conversion is delegated to a static DTO helper, which already yields the final
            // response type.
            DatabaseResponseDiskUsage result = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(model.DatabaseResponseDiskUsage);
            ProcessResponse(result, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Returns hardware setup information, which needs wrapping in a response after conversion.
        /// </summary>
        [HttpPost, Route("hardwaresetupinformation")]
        public IHttpActionResult HardwareSetupInformationResponse(Guid serviceId, [FromBody] HardwareSetupInformationResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Unlike the disk usage actions, the DTO converts to a plain HardwareSetupInformation,
            // which the next line wraps in the response type.
            HardwareSetupInformation hardwareSetupInformation = HardwareSetupInformationDto.CreateHardwareSetupInformation(model.HardwareSetupInformation);
            HardwareSetupInformationResponse response = new HardwareSetupInformationResponse(hardwareSetupInformation);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// The plural variant of the disk usage reply, with its own model, DTO and route.
        /// </summary>
        [HttpPost, Route("databasediskusages")]
        public IHttpActionResult DatabaseResponseDiskUsages(Guid serviceId, [FromBody] DatabaseResponseDiskUsagesModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Converted in one step by the plural DTO helper.
            DatabaseResponseDiskUsages result = DatabaseResponseDiskUsagesDto.CreateDatabaseResponseDiskUsages(model.DatabaseResponseDiskUsages);
            ProcessResponse(result, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Returns archive information from the recorder's database.
        /// </summary>
        [HttpPost, Route("databasearchiveinformation")]
        public IHttpActionResult DatabaseResponseArchiveInformation(Guid serviceId, [FromBody] DatabaseResponseArchiveInformationModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Converted in one step by its DTO helper, like the disk usage replies.
            DatabaseResponseArchiveInformation result = DatabaseResponseArchiveInformationDto.CreateDatabaseResponseArchiveInformation(model.DatabaseResponseArchiveInformation);
            ProcessResponse(result, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Returns the track ids that have no media on the recorder.
        /// </summary>
        [HttpPost, Route("databasetrackidswithoutmediaonrecorder")]
        public IHttpActionResult DatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid serviceId, [FromBody] DatabaseResponseTrackIdsWithoutMediaOnRecorderModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Converted in one step by its DTO helper before handoff.
            DatabaseResponseTrackIdsWithoutMediaOnRecorder result = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(model.DatabaseResponseTrackIdsWithoutMediaOnRecorder);
            ProcessResponse(result, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Returns the drives found on the server's file system with a status and message.
        /// </summary>
        [HttpPost, Route("serverfilesystemquerydrives")]
        public IHttpActionResult ServerFileSystemResponseQueryDrives(Guid serviceId, [FromBody] ServerFileSystemResponseQueryDrivesModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Status and message are passed alongside the drive list, so a failed query still
            // produces a response object.
            ServerFileSystemResponseQueryDrives result = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDrives(model.Status, model.Message, model.Drives);
            ProcessResponse(result, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Returns directories from the server's file system with a status and message.
        /// </summary>
        [HttpPost, Route("serverfilesystemquerydirectories")]
        public IHttpActionResult ServerFileSystemResponseQueryDirectories(Guid serviceId, [FromBody] ServerFileSystemResponseQueryDirectoriesModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // Same converter as the drives query, given the directory list as the third argument.
            ServerFileSystemResponseQueryDirectories result = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseQueryDirectories(model.Status, model.Message, model.Directories);
            ProcessResponse(result, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Reports whether a directory was created on the server's file system.
        /// </summary>
        [HttpPost, Route("serverfilesystemcreatedirectory")]
        public IHttpActionResult ServerFileSystemResponseCreateDirectory(Guid serviceId, [FromBody] ServerFileSystemResponseCreateDirectoryModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // This reply carries only status and message, so no list is converted.
            ServerFileSystemResponseCreateDirectory result = ServerFileSystemResponseDtoConvert.CreateServerFileSystemResponseCreateDirectory(model.Status, model.Message);
            ProcessResponse(result, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        #endregion

        #region Management

        /// <summary>
        /// Returns a hardware unit's network settings as five separate values.
        /// </summary>
        [HttpPost, Route("gethardwarenetworksettings")]
        public IHttpActionResult GetHardwareNetworkSettings(Guid serviceId, [FromBody] GetHardwareNetworkSettingsResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // The five values are copied positionally: id, address, port, default gateway and
            // subnet mask.
            GetHardwareNetworkSettingsResponse response = new GetHardwareNetworkSettingsResponse(
                model.HardwareId, model.HardwareAddress, model.HardwarePort, model.DefaultGateway, model.SubnetMask);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Returns the user accounts found on a hardware unit.
        /// </summary>
        [HttpPost, Route("gethardwareusers")]
        public IHttpActionResult GetHardwareUsers(Guid serviceId, [FromBody] GetHardwareUsersResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            // ToHardwareUser is used as a method-group selector, and ToList runs the conversion
            // now, before ProcessResponse; a null HardwareUsers makes Select throw
            // ArgumentNullException.
            GetHardwareUsersResponse response = new GetHardwareUsersResponse(
                model.HardwareId, model.HardwareUsers.Select(HardwareUserModel.ToHardwareUser).ToList());
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }
        
        /// <summary>
        /// Returns evidence lock sizes queried per device.
        /// </summary>
        [HttpPost, Route("querydeviceevidencelocksizes")]
        public IHttpActionResult QueryDeviceEvidenceLockSizes(Guid serviceId, [FromBody] QueryDeviceEvidenceLockSizesResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // The model builds its own response here, unlike the other actions, which assemble it
            // from fields.
            QueryDeviceEvidenceLockSizesResponse response = model.ToResponse();
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Reports that the discovery component does not support a secure scan; the method name
        /// differs from the response type it builds.
        /// </summary>
        [HttpPost, Route("discoverycomponentsecurescanunsupported")]
        public IHttpActionResult DiscoveryComponentFailedDiscoveryComponentSecureScanUnsupportedResponse(Guid serviceId, [FromBody] DiscoveryComponentSecureScanUnsupportedResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // Payload-less reply created with its constructor.
            DiscoveryComponentSecureScanUnsupportedResponse response = new DiscoveryComponentSecureScanUnsupportedResponse();
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        #endregion

        #region File upload

        /// <summary>
        /// Confirms a file upload and carries the id under which the file was stored.
        /// </summary>
        [HttpPost, Route("fileupload")]
        public IHttpActionResult FileUploadResponse(Guid serviceId, [FromBody] FileUploadResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // StorageId is the only value taken from the model.
            FileUploadResponse response = new FileUploadResponse(model.StorageId);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }
        
        #endregion
        
        #region Firmware upgrade

        /// <summary>
        /// Confirms a firmware upgrade and carries the firmware version now running.
        /// </summary>
        [HttpPost, Route("firmwareupgradesuccess")]
        public IHttpActionResult FirmwareUpgradeSuccessResponse(Guid serviceId, [FromBody] FirmwareUpgradeSuccessResponseModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }
            // NewFirmwareVersion is passed through as reported by the recorder.
            FirmwareUpgradeSuccessResponse response = new FirmwareUpgradeSuccessResponse(model.NewFirmwareVersion);
            ProcessResponse(response, model, serviceId);
            return StatusCode(HttpStatusCode.NoContent);
        }

        #endregion

        /// <summary>
        /// Shared last step of every action: each model is accepted as ResponseModel, so all expose
        /// Token, and the response objects built above never receive it through their constructors.
        /// </summary>
        private void ProcessResponse(ResponseBase response, ResponseModel model, Guid serviceId)
        {
            // The token must be set before the handoff on the next line, since the manager
            // receives the response already complete; the service id passed with it comes from the
            // route, not from the body.
            response.Token = model.Token;
            ((RecorderCommunication.IServerComm)_communicationManager).ProcessReceivedResponse(serviceId, response);
        }
    }
}
