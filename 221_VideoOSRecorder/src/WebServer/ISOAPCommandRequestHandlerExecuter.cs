/*
 * Carries out SOAP commands against devices by id. These include IO state, output triggers, live
 * and recorded JPEG snapshots, PTZ moves, presets, reservation and patrolling, raw driver
 * commands, sequence queries and timeline data. Many device actions also take a priority, the
 * caller's Identity and remote IP address. The JPEG methods take a SecurityToken and return their
 * results through out parameters.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;

namespace VideoOS.Recorder.WebServer
{
    internal interface ISOAPCommandRequestHandlerExecuter
    {
        IOState DoInputGetState(Guid deviceId);

        /// <summary>
        /// The recorded snapshot returns the access flag, the image time and the image data as a
        /// string, all as out parameters.
        /// </summary>
        void DoGetJPEG(Guid deviceId, SecurityToken securityToken, DateTime time, RequestMediaSearchCriteria searchCriteria, out bool isAllowed, out DateTime jpegTime, out string base64Data);

        /// <summary>
        /// The live variant is bounded by maxWidth and maxHeight and adds a deviceFound out flag
        /// beside isAllowed; note its out parameters come in a different order from DoGetJPEG.
        /// </summary>
        void DoGetJPEGLive(Guid deviceId, SecurityToken securityToken, int maxWidth, int maxHeight, out DateTime jpegTime, out string base64Data, out bool isAllowed, out bool deviceFound);

        void DoOutputSetState(Guid deviceId, IOState ioState);

        void DoOutputTrigger(Guid deviceId, TimeDuration duration, Identity identity, string remoteIPAddress);

        IOState DoOutputGetState(Guid deviceId);

        void DoPtzCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom, int priority, Identity identity, string remoteIPAddress);

        PtzArgs DoPtzGetAbsolutePosition(Guid deviceId);

        void DoPtzMoveAbsolute(Guid deviceId, PtzArgs ptzArgs, int priority, Identity identity, string remoteIpAddress);

        void DoPtzMoveHome(Guid deviceId, int priority, Identity identity, string remoteIPAddress);

        void DoPtzMoveRelative(Guid deviceId, PtzArgs ptzArgs, int priority, Identity identity, string remoteIPAddress);

        void DoPtzMoveStart(Guid deviceId, PtzArgs ptzArgs, int priority, Identity identity, string remoteIPAddress);

        void DoPtzMoveStop(Guid deviceId, int priority, Identity identity, string remoteIPAddress);

        /// <summary>
        /// Parameters come as left, top, bottom, right, while IPtzHandler.CenterAndZoomToRectangle
        /// takes left, top, right, bottom, so keep the order straight when passing them on.
        /// </summary>
        void DoPtzRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right, int priority, Identity identity, string remoteIPAddress);

        void DoSendDriverCommand(Guid deviceId, string command);

        string DoSendDriverCommandWithResponse(Guid deviceId, string command, string parameter);

        string[] DoPresetGetList(Guid deviceId);

        void DoPresetMoveTo(Guid deviceId, string presetKey, int priority, Identity identity, string remoteIPAddress);

        /// <summary>
        /// The sequenceType Guid picks the kind of sequence; results are counted before and after a
        /// center time.
        /// </summary>
        List<SequenceEntry> DoSequencesGetAround(Guid deviceId, Guid sequenceType, DateTime centerTime, int maxCountBefore, int maxCountAfter, Identity identity, string remoteIPAddress);

        /// <summary>
        /// Adds minTime and maxTime bounds to the counts around the center time.
        /// </summary>
        List<SequenceEntry> DoSequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime, DateTime minTime, int maxCountBefore, DateTime maxTime, int maxCountAfter, Identity identity, string remoteIPAddress);

        /// <summary>
        /// A plain range query between minTime and maxTime, capped by maxCount.
        /// </summary>
        List<SequenceEntry> DoSequencesGet(Guid deviceId, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount, Identity identity, string remoteIPAddress);

        /// <summary>
        /// Logging gets the calling method name, device details, a parameter string and the
        /// resulting sequence list.
        /// </summary>
        void DoSequenceLogging(string methodName, Guid deviceId, string deviceName, Guid sequenceType, string paramString, IEnumerable<SequenceEntry> seqList);

        /// <summary>
        /// Unlike the PTZ commands, this takes a SecurityToken instead of an Identity.
        /// </summary>
        void DoExtendedManualSession(Guid deviceId, int priority, SecurityToken token, string remoteIPAddress);

        void DoPtzRelease(Guid deviceId, Identity identity, string remoteIPAddress);

        void DoPtzActivatePatrollingSchema(Guid deviceId, Guid patrollingSchemaId, int priority, Identity identity, string remoteIPAddress);

        void DoPtzReserve(Guid deviceId, int priority, Identity identity, string remoteIPAddress);

        /// <summary>
        /// Returns the nested TimeLineInformationData type for a start time, an interval length, a
        /// count and the current time.
        /// </summary>
        SOAPCommandRequestHandler.TimeLineInformationData DoGetTimeLineData(Guid deviceId, Guid type, DateTime beginTime, long interval, int count, DateTime timeNow);
    }
}
