/*
 * Converts recorder response objects into web API response models and sends each one through an
 * ICommunicator on a route chosen per response type. Translate is the entry point: it accepts only
 * CommonResponseBase instances, builds a visitor bound to the communicator, and calls Accept so
 * that the matching Visit overload runs. Each Visit copies the response's data into a model,
 * builds a route from a fixed lowercase name via RouteHelper, and passes both to SendResponse.
 * SendResponse stamps the response's token onto the model before sending. The exception case falls
 * back to sending an error response when serialization fails.
 */
using System;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi.Models;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;


namespace VideoOS.Recorder
{
    /// <summary>
    /// ResponseTranslatorWebApi -  Translate to web api format
    /// </summary>
    /// <remarks> Response belongs to Recorder, but are sent to some client.</remarks>
    internal sealed class ResponseTranslatorWebApi : CommonResponseVisitorBase
    {
        /// <summary>
        /// Communicator that every Visit overload sends through; it is assigned once in the
        /// constructor and never replaced.
        /// </summary>
        private ICommunicator _communicator;

        /// <summary>
        /// onResponseNotSupported goes to the base visitor; Translate supplies a callback that only
        /// records failure.
        /// </summary>
        public ResponseTranslatorWebApi(ICommunicator communicator, Action<ResponseBase> onResponseNotSupported) : base(onResponseNotSupported)
        {
            _communicator = communicator;
        }

        /// <summary>
        /// Translate to web api format and dispatch the response to the original sender.
        /// </summary>
        /// <param name="communicator">Communicator to perform dispatch to original sender</param>
        /// <param name="response">Original response to be translated.</param>
        /// <returns>False if the response could not be translated.</returns>
        public static bool Translate(ICommunicator communicator, ResponseBase response)
        {
            // Captured by the lambda below, so a callback raised during Accept is visible here
            // after Accept returns.
            bool translateFailed = false;
            // The as cast gives null for a null response or any type outside the common family, so
            // those cases take the failure branch instead of throwing.
            CommonResponseBase common = response as CommonResponseBase;
            if (common != null)
            {
                // A fresh visitor is built on each call, so no state carries over between
                // translations. Only a not-supported callback that fires before Accept returns
                // affects the result.
                common.Accept(new ResponseTranslatorWebApi(communicator, x => { translateFailed = true; }));
            }
            else
            {
                // Responses that cannot be visited are reported as failed and nothing is sent.
                translateFailed = true;
            }
            // Returns true unless the cast failed or the base visitor raised the not-supported
            // callback; exceptions thrown by a Visit overload propagate rather than producing
            // false.
            return (!translateFailed);
        }

        /// <summary>
        /// Shared send step for every overload: the token from the source response is written onto
        /// the model last, overwriting any token already set on it, so the client can pair the
        /// reply with its request.
        /// </summary>
        private static void SendResponse(string route, ResponseModel model, ResponseBase response, ICommunicator communicator)
        {
            model.Token = response.Token;
            communicator.Send(route, model);
        }

        /// <summary>
        /// Every overload throws ArgumentNullException on null. Through Translate a null never
        /// reaches here, because the cast already rejects it; only direct calls hit this check.
        /// This model carries no fields besides the token, so the route name identifies the
        /// outcome.
        /// </summary>
        public override void Visit(SuccessResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            SuccessResponseModel model = new SuccessResponseModel();
            string route = RouteHelper.ConstructRecorderResponseRoute("success");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(FailResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Like success, the fail model carries only the token.
            FailResponseModel model = new FailResponseModel();
            string route = RouteHelper.ConstructRecorderResponseRoute("fail");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(BoolResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            BoolResponseModel model = new BoolResponseModel();
            // Only the boolean value is carried; the route name tells the client how to read it.
            model.Value = response.Value;
            string route = RouteHelper.ConstructRecorderResponseRoute("bool");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(ErrorResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Message, error code and sub-error code are copied as they are, without any mapping.
            ErrorResponseModel model = new ErrorResponseModel();
            model.Message = response.Message;
            model.ErrorCode = response.ErrorCode;
            model.SubErrorCode = response.SubErrorCode;
            string route = RouteHelper.ConstructRecorderResponseRoute("error");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(WarningResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Only the message text is forwarded.
            WarningResponseModel model = new WarningResponseModel();
            model.Message = response.Message;
            string route = RouteHelper.ConstructRecorderResponseRoute("warning");
            SendResponse(route, model, response, _communicator);
        }

        /// <summary>
        /// Attempts to send the exception object itself. If that throws SerializationException, it
        /// falls back to an error reply built from the exception's text.
        /// </summary>
        public override void Visit(ExceptionResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));
            try
            {
                // The model holds the exception instance, so sending depends on that exception
                // type being serializable.
                ExceptionResponseModel model = new ExceptionResponseModel() { Exception = response.Exception };
                string route = RouteHelper.ConstructRecorderResponseRoute("exception");
                SendResponse(route, model, response, _communicator);
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                // The replacement carries the exception's ToString text, so the client still
                // receives the details as plain text. Other exception types raised while sending
                // are not caught here.
                ErrorResponse errorResponse = new ErrorResponse(-1, response.Exception.ToString());
                // The token is copied explicitly so that the fallback reply still matches the
                // original request; SendResponse reads it from this new ErrorResponse.
                errorResponse.Token = response.Token;
                // Calls the ErrorResponse overload directly, so the fallback goes out on the error
                // route, not the exception route.
                Visit(errorResponse);
            }
        }

        public override void Visit(TimeoutResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Besides the token, the timeout model carries nothing, which makes the route the only
            // signal.
            TimeoutResponseModel model = new TimeoutResponseModel();
            string route = RouteHelper.ConstructRecorderResponseRoute("timeout");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(HeartBeatResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Heartbeat replies carry only the token.
            HeartbeatResponseModel model = new HeartbeatResponseModel();
            string route = RouteHelper.ConstructRecorderResponseRoute("heartbeat");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(ProgressResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Token is set here and then set again to the same value by SendResponse.
            ProgressResponseModel model = new ProgressResponseModel() { Token = response.Token, Progress = response.Progress };
            string route = RouteHelper.ConstructRecorderResponseRoute("progress");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(HardwareScanProgressResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            HardwareScanProgressResponseModel model = new HardwareScanProgressResponseModel();
            // The scan result is forwarded as an XML string without being parsed here.
            model.ScanResultXml = response.ScanResultXml;
            string route = RouteHelper.ConstructRecorderResponseRoute("hardwarescanprogress");
            SendResponse(route, model, response, _communicator);
        }


        public override void Visit(GetAbsolutePtzPositionResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Copies the device id and the pan, tilt and zoom values field by field.
            GetAbsolutePtzPositionResponseModel model = new GetAbsolutePtzPositionResponseModel();
            model.DeviceId = response.DeviceId;
            model.Pan = response.Pan;
            model.Tilt = response.Tilt;
            model.Zoom = response.Zoom;
            string route = RouteHelper.ConstructRecorderResponseRoute("getabsoluteptzposition");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(PtzReserveSessionResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // All session fields are read from PtzSessionInfo, so a response with a null
            // PtzSessionInfo throws NullReferenceException here.
            PtzReserveSessionResponseModel model = new PtzReserveSessionResponseModel();
            model.DeviceId = response.PtzSessionInfo.DeviceId;
            model.IsActive = response.PtzSessionInfo.IsActive;
            model.IsAnonymous = response.PtzSessionInfo.IsAnonymous;
            model.IsLicensed = response.PtzSessionInfo.IsLicensed;
            model.IsLocked = response.PtzSessionInfo.IsLocked;
            model.IsPaused = response.PtzSessionInfo.IsPaused;
            model.ManualPatrollingProfileId = response.PtzSessionInfo.ManualPatrollingProfileId;
            model.OwnerIdentity = response.PtzSessionInfo.OwnerIdentity;
            model.PatrollingProfileId = response.PtzSessionInfo.PatrollingProfileId;
            model.Priority = response.PtzSessionInfo.Priority;
            string route = RouteHelper.ConstructRecorderResponseRoute("ptzreservesession");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(ReleasePtzSessionResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Copies the same ten session fields as the reserve overload into a different model
            // type and route. A field added to one mapping is not picked up by the other.
            PtzReleaseSessionResponseModel model = new PtzReleaseSessionResponseModel();
            model.DeviceId = response.PtzSessionInfo.DeviceId;
            model.IsActive = response.PtzSessionInfo.IsActive;
            model.IsAnonymous = response.PtzSessionInfo.IsAnonymous;
            model.IsLicensed = response.PtzSessionInfo.IsLicensed;
            model.IsLocked = response.PtzSessionInfo.IsLocked;
            model.IsPaused = response.PtzSessionInfo.IsPaused;
            model.ManualPatrollingProfileId = response.PtzSessionInfo.ManualPatrollingProfileId;
            model.OwnerIdentity = response.PtzSessionInfo.OwnerIdentity;
            model.PatrollingProfileId = response.PtzSessionInfo.PatrollingProfileId;
            model.Priority = response.PtzSessionInfo.Priority;
            string route = RouteHelper.ConstructRecorderResponseRoute("ptzreleasesession");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(InitializeDiscoveryComponentFailedResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Empty model apart from the token; the failure kind is conveyed by the model type and
            // route.
            InitializeDiscoveryComponentFailedResponseModel model = new InitializeDiscoveryComponentFailedResponseModel();
            string route = RouteHelper.ConstructRecorderResponseRoute("initializediscoverycomponentfailed");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(RegisterSessionFailedResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Carries no detail beyond the token.
            RegisterSessionFailedResponseModel model = new RegisterSessionFailedResponseModel();
            string route = RouteHelper.ConstructRecorderResponseRoute("registersessionfailed");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(DiscoveryComponentFailedResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Same pattern as the other failure replies: token only.
            DiscoveryComponentFailedResponseModel model = new DiscoveryComponentFailedResponseModel();
            string route = RouteHelper.ConstructRecorderResponseRoute("discoverycomponentfailed");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(StartSessionFailedResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Carries no detail beyond the token.
            StartSessionFailedResponseModel model = new StartSessionFailedResponseModel();
            string route = RouteHelper.ConstructRecorderResponseRoute("startsessionfailed");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(HardwareSetupInformationResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // The setup information is converted by HardwareSetupInformationDto.Create, not copied
            // field by field.
            HardwareSetupInformationResponseModel model = new HardwareSetupInformationResponseModel() { HardwareSetupInformation = HardwareSetupInformationDto.Create(response.HardwareSetupInformation) };
            string route = RouteHelper.ConstructRecorderResponseRoute("hardwaresetupinformation");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(HardwareAlreadyAddedResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // The model only signals the condition; no hardware details are included.
            HardwareAlreadyAddedResponseModel model = new HardwareAlreadyAddedResponseModel();
            string route = RouteHelper.ConstructRecorderResponseRoute("hardwarealreadyadded");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(HardwareUnsupportedResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Product name, product version and error code are forwarded so that the client can
            // report which hardware was rejected.
            HardwareUnsupportedResponseModel model = new HardwareUnsupportedResponseModel() { ProductName = response.ProductName, ProductVersion = response.ProductVersion, ErrorCode = response.ErrorCode };
            string route = RouteHelper.ConstructRecorderResponseRoute("hardwareunsupported");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(HardwareSetupErrorResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Both the error code and the internal message are passed through unchanged.
            HardwareSetupErrorResponseModel model = new HardwareSetupErrorResponseModel() { ErrorCode = response.ErrorCode, ErrorMessageInternal = response.ErrorMessageInternal };
            string route = RouteHelper.ConstructRecorderResponseRoute("hardwaresetuperror");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(SynchronizeDevicePresetsResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Presets travel as an XML string.
            SynchronizeDevicePresetsResponseModel model = new SynchronizeDevicePresetsResponseModel() { PresetsXml = response.PresetsXml };
            string route = RouteHelper.ConstructRecorderResponseRoute("synchronizedevicepresets");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(DatabaseResponseTrackIdsWithoutMediaOnRecorder response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // The DTO is built from the whole response object, and the model wraps that DTO.
            DatabaseResponseTrackIdsWithoutMediaOnRecorderDto dto = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.Create(response);
            DatabaseResponseTrackIdsWithoutMediaOnRecorderModel model = new DatabaseResponseTrackIdsWithoutMediaOnRecorderModel() { DatabaseResponseTrackIdsWithoutMediaOnRecorder = dto };
            string route = RouteHelper.ConstructRecorderResponseRoute("databasetrackidswithoutmediaonrecorder");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(PrepareMoveHardwareResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Select is lazy, so the model holds a deferred sequence. The DeviceTrackIdDto objects
            // are created only when something enumerates it, for example when the communicator
            // serializes the model. They then reflect DeviceTracksWithLiveTable as it is at that
            // moment.
            PrepareMoveHardwareResponseModel model = new PrepareMoveHardwareResponseModel()
            {
                DeviceTracksWithLiveTable = response.DeviceTracksWithLiveTable.Select(t => new DeviceTrackIdDto(t.DeviceId, t.TrackId))
            };
            string route = RouteHelper.ConstructRecorderResponseRoute("preparemovehardware");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(DatabaseResponseDiskUsage response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Same wrap pattern: the DTO is built from the response, then placed in the model.
            DatabaseResponseDiskUsageDto dto = DatabaseResponseDiskUsageDto.Create(response);
            DatabaseResponseDiskUsageModel model = new DatabaseResponseDiskUsageModel() { DatabaseResponseDiskUsage = dto };
            string route = RouteHelper.ConstructRecorderResponseRoute("databasediskusage");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(DatabaseResponseDiskUsages response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // The plural variant uses its own DTO and model types and a distinct route.
            DatabaseResponseDiskUsagesDto dto = DatabaseResponseDiskUsagesDto.Create(response);
            DatabaseResponseDiskUsagesModel model = new DatabaseResponseDiskUsagesModel() { DatabaseResponseDiskUsages = dto };
            string route = RouteHelper.ConstructRecorderResponseRoute("databasediskusages");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(DatabaseResponseArchiveInformation response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Same wrap pattern, with the DTO created from the whole response.
            var dto = DatabaseResponseArchiveInformationDto.Create(response);
            var model = new DatabaseResponseArchiveInformationModel() { DatabaseResponseArchiveInformation = dto };
            string route = RouteHelper.ConstructRecorderResponseRoute("databasearchiveinformation");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(ServerFileSystemResponseQueryDrives response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Drives and Message are passed through as they are; only Status is converted, via
            // DtoConvert, into its DTO enum form.
            ServerFileSystemResponseQueryDrivesModel model = new ServerFileSystemResponseQueryDrivesModel() { Drives = response.Drives, Status = DtoConvert.ToServerFileSystemResponseStatusDto(response.Status), Message = response.Message };
            string route = RouteHelper.ConstructRecorderResponseRoute("serverfilesystemquerydrives");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(ServerFileSystemResponseQueryDirectories response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Same shape as the drive query, but with directories instead of drives.
            ServerFileSystemResponseQueryDirectoriesModel model = new ServerFileSystemResponseQueryDirectoriesModel() { Directories = response.Directories, Status = DtoConvert.ToServerFileSystemResponseStatusDto(response.Status), Message = response.Message };
            string route = RouteHelper.ConstructRecorderResponseRoute("serverfilesystemquerydirectories");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(ServerFileSystemResponseCreateDirectory response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // A directory-creation reply carries no listing, only status and message.
            ServerFileSystemResponseCreateDirectoryModel model = new ServerFileSystemResponseCreateDirectoryModel() { Message = response.Message, Status = DtoConvert.ToServerFileSystemResponseStatusDto(response.Status) };
            string route = RouteHelper.ConstructRecorderResponseRoute("serverfilesystemcreatedirectory");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(GetHardwareNetworkSettingsResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Copies the hardware id, address, port, gateway and subnet mask directly.
            GetHardwareNetworkSettingsResponseModel model = new GetHardwareNetworkSettingsResponseModel() { HardwareId = response.HardwareId, HardwareAddress = response.HardwareAddress, HardwarePort = response.HardwarePort, DefaultGateway = response.DefaultGateway, SubnetMask = response.SubnetMask };
            string route = RouteHelper.ConstructRecorderResponseRoute("gethardwarenetworksettings");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(GetHardwareUsersResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Unlike the move-hardware overload, ToArray runs the conversion immediately, so each
            // HardwareUserModel exists before sending. A null HardwareUsers would throw from
            // Select.
            GetHardwareUsersResponseModel model = new GetHardwareUsersResponseModel() { HardwareId = response.HardwareId, HardwareUsers = response.HardwareUsers.Select(HardwareUserModel.FromHardwareUser).ToArray() };
            string route = RouteHelper.ConstructRecorderResponseRoute("gethardwareusers");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(QueryDeviceEvidenceLockSizesResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // The model is built by its own static factory rather than by property copying here.
            var model = QueryDeviceEvidenceLockSizesResponseModel.FromResponse(response);
            string route = RouteHelper.ConstructRecorderResponseRoute("querydeviceevidencelocksizes");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(DiscoveryComponentSecureScanUnsupportedResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Carries only the token; the route signals that secure scanning is not supported.
            var model = new DiscoveryComponentSecureScanUnsupportedResponseModel();
            string route = RouteHelper.ConstructRecorderResponseRoute("discoverycomponentsecurescanunsupported");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(FileUploadResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Only the storage id is returned to the uploader.
            var model = new FileUploadResponseModel() { StorageId = response.StorageId };
            var route = RouteHelper.ConstructRecorderResponseRoute("fileupload");
            SendResponse(route, model, response, _communicator);
        }

        public override void Visit(FirmwareUpgradeSuccessResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

            // Only the new firmware version is forwarded to the client.
            var model = new FirmwareUpgradeSuccessResponseModel() { NewFirmwareVersion = response.NewFirmwareVersion };
            var route = RouteHelper.ConstructRecorderResponseRoute("firmwareupgradesuccess");
            SendResponse(route, model, response, _communicator);
        }
    }
}
