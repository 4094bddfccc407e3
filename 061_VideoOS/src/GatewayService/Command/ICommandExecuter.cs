/*
 * Contract for the gateway's command operations on cameras, presets, outputs, PTZ sessions and
 * recording devices. Each call takes the caller's UserContext and returns a Response subtype whose
 * TaskResult reports the outcome.
 */
using System;
using VideoOS.GatewayService.Command.Data;
using VideoOS.GatewayService.Data;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;

namespace VideoOS.GatewayService.Command
{
    public interface ICommandExecuter
    {
        Response SetPtzAbsolutePosition(Guid cameraGuid, UserContext userContext, PTZMoveAbsoluteCommandData data);
        PtzAbsolutePositionResponse GetPtzAbsolutePosition(Guid cameraGuid, UserContext userContext);
        Response ExecuteOutput(Guid outputGuid, UserContext userContext, OutputTaskType taskType);
        Response ExecutePtzGoto(Guid ptzGuid, UserContext userContext);
        /// <summary>
        /// A timeout of zero posts without waiting; any other value waits that many milliseconds
        /// for the driver's reply and reports a timeout if none arrives.
        /// </summary>
        Response SendDriverCommand(Guid driverGuid, Guid kindGuid, UserContext userContext, int timeout, DriverCommandData data);
        /// <summary>
        /// width and height are the size the live frame is scaled to.
        /// </summary>
        JpegDataResponse GetLiveJpeg(Guid cameraGuid, UserContext userContext, int width, int height);
        JpegDataResponse GetJpeg(UserContext userContext, Guid cameraId, DateTime atTimeStamp);
        Response GetOutputState(UserContext userContext, Guid outputId);
        Response StartRecording(UserContext userContext, Guid deviceGuid);
        Response StopRecording(UserContext userContext, Guid deviceGuid);
        Response SetAuxOn(UserContext userContext, Guid deviceGuid, int auxNr);
        Response SetAuxOff(UserContext userContext, Guid deviceGuid, int auxNr);
        Response PTZActivatePatrollingProfile(UserContext userContext, Guid deviceId, Guid patrollingProfileId);
        Response PTZDeactivatePatrollingProfile(UserContext userContext, Guid deviceId, Guid patrollingProfileId);
        Response PTZReserve(UserContext userContext, Guid cameraGuid);
        Response PTZRelease(UserContext userContext, Guid cameraGuid);
        Response PTZExtend(UserContext userContext, Guid cameraGuid);
        Response PTZGetSessionInfo(UserContext userContext, Guid cameraGuid);
        /// <summary>
        /// The device may be a camera, microphone, speaker or metadata item.
        /// </summary>
        Response ExecuteGetSequences(Guid deviceId, UserContext userContext, string task, GetSequencesRequestData postData);
    }
}
