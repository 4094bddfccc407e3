/*
 * Internal contract for commanding devices on behalf of a user: PTZ session reservation, extension
 * and queries, movement and absolute positioning, presets, aux switches, raw driver commands,
 * patrolling schemas, outputs, recording and single-frame fetches. Every method takes the
 * UserContext first, and most then take the Guid of one target device. ReservePTZ uses its flag
 * both to reserve and to release a session.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.SDK.Platform
{
    internal interface ISDKDeviceControl
    {
        void ReservePTZ(UserContext userContext, Guid cameraGuid, bool reserve);
        void ExtendPTZ(UserContext userContext, Guid cameraGuid);
        VideoOS.Platform.SDK.Config.PtzSessionInfo GetPTZSessionInfo(UserContext userContext, Guid cameraGuid);

        void PTZMoveStart(UserContext userContext, Guid cameraGuid, VideoOS.Platform.SDK.Config.PTZArgs ptzArgs);
        VideoOS.Platform.SDK.Config.PTZArgs PTZGetAbsolutePosition(UserContext userContext, Guid cameraGuid);
        void PTZSetAbsolutePosition(UserContext userContext, Guid cameraId, VideoOS.Platform.SDK.Config.PTZArgs ptzArgs);

        void GotoPreset(UserContext userContext, Guid cameraId, string presetId);

        void SetAux(UserContext userContext, Guid cameraGuid, int auxNo, bool onOrOff);
        string DriverCommandWithResponse(UserContext userContext, Guid anyDeviceId, string command, string parameter);

        void PTZActivatePatrollingSchema(UserContext userContext, Guid cameraId, Guid patrollingSchemaId);
        void PTZDeactivatePatrollingSchema(UserContext userContext, Guid cameraId, Guid patrollingSchemaId);

        void OutputActivate(UserContext userContext, Guid outputId);
        void OutputDeactivate(UserContext userContext, Guid outputId);
        VideoOS.Platform.SDK.Config.IOState OutputGetState(UserContext userContext, Guid outputId);
        void OutputTrigger(UserContext userContext, Guid outputId);

        /// <summary>
        /// The recording calls take a list, so several devices are started or stopped in one call.
        /// </summary>
        void StartRecording(UserContext userContext, List<Guid> anyDeviceIds);
        void StopRecording(UserContext userContext, List<Guid> anyDeviceIds);

        /// <summary>
        /// The result pairs a DateTime with a string for the frame requested at atTimeStamp.
        /// </summary>
        Tuple<DateTime, string> GetVideoFrame(UserContext userContext, Guid cameraId, DateTime atTimeStamp);
    }
}
