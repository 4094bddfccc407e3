/*
 * Turns command-layer response objects into calls on a server communication object. Translate is
 * the entry point. It checks that the response is a CommonResponseBase, builds a translator around
 * the target object and a failure callback, and lets the response Accept it, which picks the
 * matching Visit overload. Each Visit rejects null, unpacks the token and payload, converts some
 * payloads to DTO types first, and forwards them to the matching Process method on the target. The
 * translator holds only the target reference and the callback given to its base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Recorder
{
    /// <summary>
    /// This class translates response from MeltaLio to corresponding remote object.
    /// </summary>
#pragma warning disable 1591
    public class ResponseTranslator : CommonResponseVisitorBase
    {
        /// <summary>
        /// Target of every forwarded call. It is set once in the constructor and never reassigned.
        /// </summary>
        IServerComm131 _serverObject;

        /// <summary>
        /// The callback goes to the base class, and serverObject is stored without a null check. A
        /// null target therefore fails only when a Visit method dereferences it, with a
        /// NullReferenceException.
        /// </summary>
        public ResponseTranslator(IServerComm131 serverObject, Action<ResponseBase> onResponseNotSupported) : base(onResponseNotSupported)
        {
            _serverObject = serverObject;
        }


        /// <summary>
        /// Returns true only when the response is a CommonResponseBase and the failure callback was
        /// not invoked before Accept returned. A fresh translator and flag are made for each call,
        /// so no result carries over between calls.
        /// </summary>
        public static bool Translate(ResponseBase response, IServerComm131 serverObject)
        {
            bool translateFailed = false;
            // A null response also fails this pattern match, so Translate(null, x) returns false
            // without throwing.
            if (response is CommonResponseBase common)
            {
                // The lambda captures the local flag, and the flag is read right after Accept
                // returns. Only a callback made during Accept can change the result; a later
                // invocation is never observed.
                common.Accept(new ResponseTranslator(serverObject, x => { translateFailed = true;}));
                // Exceptions thrown inside a Visit method propagate out of Translate instead of
                // turning into a false return.
                return !translateFailed;
            }
            //should never happen since commonResponseBase supports all client responses
            return false;
        }

        public override void Visit(SuccessResponse response)
        {
            // Every Visit repeats this guard and throws ArgumentNullException before touching the
            // target. Each forwarding call passes the response's Token as its first argument.
            if (response == null)
                throw new ArgumentNullException("response");
            _serverObject.ProcessSuccessResponse(response.Token);
        }

        public override void Visit(FailResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            _serverObject.ProcessFailResponse(response.Token);
        }

        public override void Visit(BoolResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // Only the token and the boolean Value are forwarded; any other data on the response
            // is dropped.
            _serverObject.ProcessBoolResponse(response.Token, response.Value);
        }

        public override void Visit(ErrorResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // ErrorCode and Message are passed through unchanged. The exception fallback below
            // reuses this same call.
            _serverObject.ProcessErrorResponse(response.Token, response.ErrorCode, response.Message);
        }

        public override void Visit(WarningResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            _serverObject.ProcessWarningResponse(response.Token, response.Message);
        }

        public override void Visit(ExceptionResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // Only SerializationException is caught; any other exception from
            // ProcessExceptionResponse propagates to the caller.
            try
            {
                _serverObject.ProcessExceptionResponse(response.Token, response.Exception);
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                // When the exception object cannot be serialized, it is sent as an error instead,
                // with code -1 and the exception's ToString text as the message. The original
                // token is kept so the error stays matched to the same request. The ErrorResponse
                // exists only to carry these values and is unpacked on the next line. If this
                // fallback call throws, nothing catches it.
                ErrorResponse errorResponse = new ErrorResponse(-1, response.Exception.ToString()) { Token = response.Token};
                _serverObject.ProcessErrorResponse(errorResponse.Token, errorResponse.ErrorCode, errorResponse.Message);
            }
        }

        public override void Visit(TimeoutResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            _serverObject.ProcessTimeoutResponse(response.Token);
        }

        public override void Visit(HeartBeatResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // The heartbeat carries only its token; no payload is forwarded.
            _serverObject.ProcessHeartbeatResponse(response.Token);
        }

        public override void Visit(HardwareScanProgressResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // The scan result is forwarded still encrypted; no decryption or parsing happens in
            // this translator.
            _serverObject.ProcessHardwareScanProgressResponse(response.Token, response.ScanResultXmlEncrypted);
        }

        public override void Visit(GetAbsolutePtzPositionResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // DeviceId, Pan, Tilt and Zoom are forwarded as separate arguments in that order.
            _serverObject.ProcessGetAbsolutePtzPositionResponse(response.Token, response.DeviceId, response.Pan, response.Tilt, response.Zoom);
        }

        public override void Visit(PtzReserveSessionResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // The PTZ session info object is handed over as-is, without a DTO conversion.
            _serverObject.ProcessPtzReserveSessionResponse(response.Token, response.PtzSessionInfo);
        }

        public override void Visit(ReleasePtzSessionResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // The release response goes to ProcessPtzReleaseSessionResponse, with words in a
            // different order from the response type's name.
            _serverObject.ProcessPtzReleaseSessionResponse(response.Token, response.PtzSessionInfo);
        }

        public override void Visit(InitializeDiscoveryComponentFailedResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // This and the next three failure responses forward nothing but the token.
            _serverObject.ProcessInitializeDiscoveryComponentFailedResponse(response.Token);
        }

        public override void Visit(RegisterSessionFailedResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            _serverObject.ProcessRegisterSessionFailedResponse(response.Token);
        }

        public override void Visit(DiscoveryComponentFailedResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            _serverObject.ProcessDiscoveryComponentFailedResponse(response.Token);
        }

        public override void Visit(StartSessionFailedResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            _serverObject.ProcessStartSessionFailedResponse(response.Token);
        }

        public override void Visit(HardwareSetupInformationResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // The hardware setup information is converted to a DTO before the target is called. If
            // the conversion throws, the target is never called.
            HardwareSetupInformationDto responseDto = HardwareSetupInformationDto.Create(response.HardwareSetupInformation);
            _serverObject.ProcessHardwareSetupInformationResponse(response.Token, responseDto);
        }

        public override void Visit(HardwareAlreadyAddedResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            _serverObject.ProcessHardwareAlreadyAddedResponse(response.Token);
        }

        public override void Visit(HardwareUnsupportedResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // Product name, product version and error code are forwarded in that order after the
            // token.
            _serverObject.ProcessHardwareUnsupportedResponse(response.Token, response.ProductName, response.ProductVersion, response.ErrorCode);
        }

        public override void Visit(HardwareSetupErrorResponse response)
        {
            if (response == null)
                throw new ArgumentNullException("response");
            // The internal error message is forwarded in place of any other message text.
            _serverObject.ProcessHardwareSetupErrorResponse(response.Token, response.ErrorCode, response.ErrorMessageInternal);
        }

        public override void Visit(SynchronizeDevicePresetsResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // The presets XML is passed through as-is; nothing here parses it.
            _serverObject.ProcessSynchronizeDevicePresetsResponse(response.Token, response.PresetsXml);
        }

        public override void Visit(DatabaseResponseTrackIdsWithoutMediaOnRecorder response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // The DTO is built from the whole response object, not from one of its properties.
            DatabaseResponseTrackIdsWithoutMediaOnRecorderDto dto = DatabaseResponseTrackIdsWithoutMediaOnRecorderDto.Create(response);
            _serverObject.ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(response.Token, dto);
        }

        public override void Visit(ResponseEvidenceLock2 response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // All four conversions run before ProcessResponseEvidenceLock, so a failure in any of
            // them means the target receives nothing.
            Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto = EvidenceLockDto.CreateFailedDevicesDto(response.FailedDevices);
            EvidenceLockResponseStatusDto statusDto = DtoConvert.ToEvidenceLockResponseStatusDto(response.Status);
            EvidenceLockActionDto actionDto = DtoConvert.ToEvidenceLockActionDto(response.OperationType);
            // Each sticker size maps to one DTO in the same order, so two sizes yield a
            // two-element array. A null StickerSizes makes Enumerable.Select throw
            // ArgumentNullException.
            StickerSizeDto[] stickerSizeDto = response.StickerSizes.Select(s => StickerSizeDto.CreateStickerSizeDto(s)).ToArray<StickerSizeDto>();
            _serverObject.ProcessResponseEvidenceLock(response.Token, actionDto, statusDto, response.Message, failedDevicesDto, stickerSizeDto);
        }

        public override void Visit(ResponseRestoreEvidenceLock response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // The restore data and status are converted first, then forwarded together with the
            // token.
            EvidenceLockRestoreDataDto[] restoreData = EvidenceLockRestoreDataDto.CreateData(response.RestoreData);
            RestoreEvidenceLockResponseStatusDto statusDto = DtoConvert.ToResponseRestoreEvidenceLockStatusDto(response.Status);
            _serverObject.ProcessResponseRestoreEvidenceLock(response.Token, restoreData, statusDto);
        }

    public override void Visit(PrepareMoveHardwareResponse response)
    {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // Each entry of DeviceTracksWithLiveTable becomes a DeviceTrackIdDto built from its
            // DeviceId and TrackId, in order. Three entries yield a three-element array.
            _serverObject.ProcessPrepareMoveHardwareResponse(response.Token, response.DeviceTracksWithLiveTable.Select(t => new DeviceTrackIdDto(t.DeviceId, t.TrackId)).ToArray());
        }

        public override void Visit(DatabaseResponseDiskUsage response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // As with the other database responses, the DTO is created from the full response.
            DatabaseResponseDiskUsageDto dto = DatabaseResponseDiskUsageDto.Create(response);
            _serverObject.ProcessDatabaseResponseDiskUsage(response.Token, dto);
        }
        public override void Visit(DatabaseResponseDiskUsages response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // The plural disk-usage response has its own DTO type and target method, separate from
            // the single-usage one above.
            DatabaseResponseDiskUsagesDto dto = DatabaseResponseDiskUsagesDto.Create(response);
            _serverObject.ProcessDatabaseResponseDiskUsages(response.Token, dto);
        }

        public override void Visit(DatabaseResponseArchiveInformation response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            // The archive information is wrapped in a DTO before forwarding.
            DatabaseResponseArchiveInformationDto dto = DatabaseResponseArchiveInformationDto.Create(response);
            _serverObject.ProcessDatabaseResponseArchiveInformation(response.Token, dto);
        }

        public override void Visit(ServerFileSystemResponseQueryDrives response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            // Only the status is converted. Message and Drives are forwarded unchanged.
            ServerFileSystemResponseStatusDto statusDto = DtoConvert.ToServerFileSystemResponseStatusDto(response.Status);
            _serverObject.ProcessServerFileSystemResponseQueryDrives(response.Token,
                statusDto,
                response.Message,
                response.Drives);
        }

        public override void Visit(ServerFileSystemResponseQueryDirectories response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            // The same status conversion as for drives; Directories is passed through unchanged.
            ServerFileSystemResponseStatusDto statusDto = DtoConvert.ToServerFileSystemResponseStatusDto(response.Status);
            _serverObject.ProcessServerFileSystemResponseQueryDirectories(response.Token,
                statusDto,
                response.Message,
                response.Directories);
        }
        public override void Visit(ServerFileSystemResponseCreateDirectory response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            // Directory creation carries no list, only a status and a message.
            ServerFileSystemResponseStatusDto statusDto = DtoConvert.ToServerFileSystemResponseStatusDto(response.Status);
            _serverObject.ProcessServerFileSystemResponseCreateDirectory(response.Token, statusDto, response.Message);
        }

        public override void Visit(AutomaticDiscoveryResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            // Each discovered device is wrapped through the AutomaticScanResultDto constructor,
            // keeping enumeration order, and the array is built before the target is called.
            AutomaticScanResultDto[] automaticScanResultDtos = response.DiscoveredDevices.Select(result => new AutomaticScanResultDto(result)).ToArray();
            _serverObject.ProcessAutomaticDiscoveryResponse(response.Token, automaticScanResultDtos);
        }
    }
#pragma warning restore 1591
}
