/*
 * Routes SDK device-control requests to the recorder or login server that owns the device,
 * covering PTZ, aux, presets, patrolling, outputs, driver commands, frame retrieval and start/stop
 * recording. Most public methods first check the user context and id with CheckParams. They then
 * find the owner by scanning a snapshot of the configuration's system list, populating each system
 * and taking the first one whose device dictionaries contain the id. Camera-based PTZ and aux
 * calls use two helpers that resolve through cameras only and rewrap failures, output calls
 * resolve through output devices, and driver commands and frame requests accept any device kind.
 * Recording goes to no recorder; an XML target-device list is sent as event metadata to the login
 * server's event trigger.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;
using VideoOS.Common.Proxy.Server.WCF.Net;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Platform
{
    internal class SDKDeviceControl : ISDKDeviceControl
    {
        public void SetAux(UserContext userContext, Guid cameraGuid, int auxNo, bool onOrOff)
        {
            // The camera lookup inside the action repeats the recorder lookup by id; a camera
            // missing from recorder.Cameras surfaces as a wrapped DRARIVELException.
            CallRecorderWithExceptionHandling(userContext, cameraGuid,
                recorder =>
                    {
                        ICamera camera = recorder.Cameras[cameraGuid];
                        if (onOrOff)
                        {
                            recorder.CameraPtzAuxOn(camera, auxNo, true);
                        }
                        else
                        {
                            recorder.CameraPtzAuxOff(camera, auxNo, true);
                        }
                    });
        }

        /// <summary>
        /// CheckParams is not called here, so the id list is validated inline. Only the first id
        /// selects the system, and every id, including ids that belong to other systems, goes into
        /// the metadata sent to that one system's login server.
        /// </summary>
        public void StartRecording(UserContext userContext, List<Guid> anyDeviceIds)
        {
            if (anyDeviceIds == null || anyDeviceIds.Count == 0)
                throw new ArgumentException("anyDeviceIds cannot be null or empty.", nameof(anyDeviceIds));
            ISystemInfo systemInfo = LookupSystemInfoFromAnyDevice(userContext, anyDeviceIds[0]);
            if (systemInfo == null)
                throw new PathNotFoundDRARIVELException(string.Format("Device with id {0} not found or is not a recording device", anyDeviceIds[0]));
            // groupIds is passed as null, so the deviceGroupIds element in the metadata is written
            // empty.
            IKeyValue[] metadata = new KeyValue[] { new KeyValue { Key = "TargetDevices", Value = BuildEventMetaData(anyDeviceIds, null) } };
            systemInfo.LoginServer.EventTriggerWithMetadata(MessageManager.StartRecordingGuid, metadata);
        }
        /// <summary>
        /// Mirrors StartRecording and differs only in the event guid, so changes to one should be
        /// made to both.
        /// </summary>
        public void StopRecording(UserContext userContext, List<Guid> anyDeviceIds)
        {
            if (anyDeviceIds == null || anyDeviceIds.Count == 0)
                throw new ArgumentException("anyDeviceIds cannot be null or empty.", nameof(anyDeviceIds));
            ISystemInfo systemInfo = LookupSystemInfoFromAnyDevice(userContext, anyDeviceIds[0]);
            if (systemInfo == null)
                throw new PathNotFoundDRARIVELException(string.Format("Device with id {0} not found or is not a recording device", anyDeviceIds[0]));
            IKeyValue[] metadata = new KeyValue[] { new KeyValue { Key = "TargetDevices", Value = BuildEventMetaData(anyDeviceIds, null) } };
            systemInfo.LoginServer.EventTriggerWithMetadata(MessageManager.StopRecordingGuid, metadata);
        }

        /// <summary>
        /// The camera id is passed straight through, so no camera object is read from
        /// recorder.Cameras as it is in SetAux.
        /// </summary>
        public void ReservePTZ(UserContext userContext, Guid cameraGuid, bool reserve)
        {
            CallRecorderWithExceptionHandling(userContext, cameraGuid,
                recorder =>
                    {
                        recorder.ReservePTZ(cameraGuid, reserve, true);
                    });
        }

        public void ExtendPTZ(UserContext userContext, Guid cameraGuid)
        {
            CallRecorderWithExceptionHandling(userContext, cameraGuid,
                recorder =>
                {
                    recorder.ExtendPTZ(cameraGuid, true);
                });
        }

        public void PTZMoveStart(UserContext userContext, Guid cameraGuid, PTZArgs ptzArgs)
        {
            CallRecorderWithExceptionHandling(userContext, cameraGuid,
                recorder =>
                    {
                        recorder.CameraPtzMoveStart(cameraGuid, ptzArgs, true);
                    });
        }

        public PTZArgs PTZGetAbsolutePosition(UserContext userContext, Guid cameraGuid)
        {
            return CallRecorderWithExceptionHandlingResult(userContext, cameraGuid,
                recorder =>
                {
                    // Indexes the recorder's own Cameras collection, so a camera that the system
                    // list knows but the recorder does not gives a wrapped DRARIVELException
                    // rather than PathNotFoundDRARIVELException.
                    return recorder.PtzGetAbsolutePosition(recorder.Cameras[cameraGuid], true);
                });
        }

        public void PTZSetAbsolutePosition(UserContext userContext, Guid cameraId, PTZArgs ptzArgs)
        {
            CallRecorderWithExceptionHandling(userContext, cameraId,
                recorder =>
                    {
                        // Same recorder.Cameras lookup as PTZGetAbsolutePosition; ptzArgs is
                        // forwarded unchecked.
                        recorder.CameraPtzMoveActionAbsolute(recorder.Cameras[cameraId], ptzArgs, true);
                    });
        }

        public PtzSessionInfo GetPTZSessionInfo(UserContext userContext, Guid cameraGuid)
        {
            return CallRecorderWithExceptionHandlingResult(userContext, cameraGuid,
                recorder =>
                    {
                        return recorder.GetPTZSessionInfo(cameraGuid, true);
                    });
        }

        public void GotoPreset(UserContext userContext, Guid cameraId, string presetId)
        {
            CallRecorderWithExceptionHandling(userContext, cameraId,
                recorder =>
                    {
                        // Both camera and preset are sent as strings, and presetId is not
                        // validated here, so null or empty reaches the recorder.
                        recorder.MoveToPreset(cameraId.ToString(), presetId, true);
                    });
        }
        public void PTZActivatePatrollingSchema(UserContext userContext, Guid cameraId, Guid patrollingSchemaId)
        {
            CallRecorderWithExceptionHandling(userContext, cameraId,
                recorder => recorder.PTZActivatePatrollingSchema(cameraId, patrollingSchemaId, true));
        }

        public void PTZDeactivatePatrollingSchema(UserContext userContext, Guid cameraId, Guid patrollingSchemaId)
        {
            CallRecorderWithExceptionHandling(userContext, cameraId,
                recorder => recorder.PTZDeactivatePatrollingSchema(cameraId, patrollingSchemaId, true));
        }

        /// <summary>
        /// Unlike the camera helpers, this resolves through any device kind and does not rewrap
        /// recorder exceptions, so they reach the caller with their original type; parameter may be
        /// null.
        /// </summary>
        public string DriverCommandWithResponse(UserContext userContext, Guid anyDeviceId, string command, string parameter)
        {
            CheckParams(userContext, anyDeviceId);
            if (string.IsNullOrEmpty(command))
                throw new ArgumentException("Command cannot be null or empty.", nameof(command));
            IRecorder recorder = LookupRecorderFromAnyDevice(userContext, anyDeviceId);
            if (recorder == null)
                throw new PathNotFoundDRARIVELException();
            return recorder.DriverCommandWithResponse(anyDeviceId, command, parameter, true);
        }

        public void OutputActivate(UserContext userContext, Guid outputId)
        {
            CheckParams(userContext, outputId);
            // Output operations resolve through OutputDevices only, so an id of another device
            // kind gives PathNotFoundDRARIVELException.
            IRecorder recorder = LookupRecorderFromOutput(userContext, outputId);
            if (recorder == null)
                throw new PathNotFoundDRARIVELException();
            recorder.OutputActivate(outputId.ToString(), true);
        }

        public void OutputDeactivate(UserContext userContext, Guid outputId)
        {
            CheckParams(userContext, outputId);
            IRecorder recorder = LookupRecorderFromOutput(userContext, outputId);
            if (recorder == null)
                throw new PathNotFoundDRARIVELException();
            // OutputDeactive is the IRecorder member's name as declared.
            recorder.OutputDeactive(outputId.ToString(), true);
        }

        public IOState OutputGetState(UserContext userContext, Guid outputId)
        {
            CheckParams(userContext, outputId);
            IRecorder recorder = LookupRecorderFromOutput(userContext, outputId);
            if (recorder == null)
                throw new PathNotFoundDRARIVELException();
            return recorder.OutputGetState(outputId.ToString(), true);
        }

        public void OutputTrigger(UserContext userContext, Guid outputId)
        {
            CheckParams(userContext, outputId);
            IRecorder recorder = LookupRecorderFromOutput(userContext, outputId);
            if (recorder == null)
                throw new PathNotFoundDRARIVELException();
            // As with the other output operations, the id is sent in string form and recorder
            // exceptions are not rewrapped.
            recorder.OuputTrigger(outputId.ToString(), 0, true); 
        }

        public Tuple<DateTime, string> GetVideoFrame(UserContext userContext, Guid cameraId, DateTime atTimeStamp)
        {
            CheckParams(userContext, cameraId);
            // Any device kind resolves a recorder here, so a non-camera id is not rejected by the
            // lookup and reaches GetJpeg.
            IRecorder recorder = LookupRecorderFromAnyDevice(userContext, cameraId);
            if (recorder == null)
                throw new PathNotFoundDRARIVELException();
            return recorder.GetJpeg(cameraId, atTimeStamp);
        }

        /// <summary>
        /// Resolves the recorder through the camera list only, so these operations need a camera
        /// id; an unknown camera gives PathNotFoundDRARIVELException before the action runs.
        /// </summary>
        private static void CallRecorderWithExceptionHandling(UserContext userContext, Guid cameraId, Action<IRecorder> action)
        {
            CheckParams(userContext, cameraId);
            IRecorder recorder = LookupRecorderFromCamera(userContext, cameraId);
            if (recorder == null)
                throw new PathNotFoundDRARIVELException();
            // Exceptions from the action are rewrapped as DRARIVELException carrying only the message;
            // the original type and stack trace are not kept.
            try
            {
                action(recorder);
            }
            catch (Exception ex)
            {
                throw new DRARIVELException("An error occurred while calling recorder: " +  ex.Message);
            }
        }

        /// <summary>
        /// Result-returning twin of CallRecorderWithExceptionHandling with the same lookup and
        /// rewrapping; keep the two in step.
        /// </summary>
        private static TResult CallRecorderWithExceptionHandlingResult<TResult>(UserContext userContext, Guid cameraId, Func<IRecorder, TResult> action)
        {
            CheckParams(userContext, cameraId);
            IRecorder recorder = LookupRecorderFromCamera(userContext, cameraId);
            if (recorder == null)
                throw new PathNotFoundDRARIVELException();
            try
            {
                return action(recorder);
            }
            catch (Exception ex)
            {
                throw new DRARIVELException("An error occurred while calling recorder: " + ex.Message);
            }
        }

        /// <summary>
        /// Also used for output and general device ids despite the camera wording. Guid.Empty is
        /// rejected before any system is populated.
        /// </summary>
        private static void CheckParams(UserContext userContext, Guid cameraGuid)
        {
            if (userContext == null)
                throw new ArgumentNullException(nameof(userContext));
            if (cameraGuid == Guid.Empty)
                throw new ArgumentException("Camera GUID cannot be empty.", nameof(cameraGuid));
        }

        private static IRecorder LookupRecorderFromCamera(UserContext userContext, Guid cameraGuid)
        {
            // Values are copied into a new list, so the loop runs over a snapshot. Systems whose
            // Populate returns false are skipped, and the first system holding the camera wins. If
            // that camera's Recorder is null, callers throw PathNotFoundDRARIVELException.
            foreach (ISystemInfo info in new List<ISystemInfo>(((SDKConfiguration)userContext.Configuration).SystemInfoList.Values))
            {
                if (info.Populate())
                {
                    if (info.Cameras.ContainsKey(cameraGuid))
                    {
                        return info.Cameras[cameraGuid].Recorder;
                    }
                }
            }

            return null;
        }

        private static IRecorder LookupRecorderFromOutput(UserContext userContext, Guid outputGuid)
        {
            // Same scan as the camera lookup, but through OutputDevices only.
            foreach (ISystemInfo info in new List<ISystemInfo>(((SDKConfiguration)userContext.Configuration).SystemInfoList.Values))
            {
                if (info.Populate())
                {
                    if (info.OutputDevices.ContainsKey(outputGuid))
                    {
                        return info.OutputDevices[outputGuid].Recorder;
                    }
                }
            }

            return null;
        }

        private static ISystemInfo LookupSystemInfoFromAnyDevice(UserContext userContext, Guid id)
        {
            foreach (ISystemInfo info in new List<ISystemInfo>(((SDKConfiguration)userContext.Configuration).SystemInfoList.Values))
            {
                if (info.Populate())
                {
                    // Checks six device collections and returns the system itself rather than a
                    // recorder, because recording is triggered through its login server.
                    if (info.Cameras.ContainsKey(id) ||
                        info.Microphones.ContainsKey(id) ||
                        info.Speakers.ContainsKey(id) ||
                        info.OutputDevices.ContainsKey(id) ||
                        info.MetadataDevices.ContainsKey(id) ||
                        info.Events.ContainsKey(id))
                    {
                        return info;
                    }
                }
            }

            return null;
        }

        private static IRecorder LookupRecorderFromAnyDevice(UserContext userContext, Guid id)
        {
            foreach (ISystemInfo info in new List<ISystemInfo>(((SDKConfiguration)userContext.Configuration).SystemInfoList.Values))
            {
                if (info.Populate())
                {
                    // Checks cameras, then microphones, speakers, outputs, metadata devices and
                    // events. A null entry falls through to the next kind instead of ending the
                    // search.
                    if (info.Cameras.ContainsKey(id))
                    {
                        ICamera _camera = info.Cameras[id];
                        if (_camera != null)
                            return _camera.Recorder;
                    }
                    if (info.Microphones.ContainsKey(id))
                    {
                        IMicrophone _microphone = info.Microphones[id];
                        if (_microphone != null)
                            return _microphone.Recorder;
                    }
                    if (info.Speakers.ContainsKey(id))
                    {
                        Speaker _speaker = info.Speakers[id];
                        if (_speaker != null)
                            return _speaker.Recorder;
                    }
                    if (info.OutputDevices.ContainsKey(id))
                    {
                        OutputDevice _output = info.OutputDevices[id];
                        if (_output != null)
                            return (_output.Recorder);
                    }
                    // Metadata devices use TryGetValue, so a found entry is returned without a
                    // null check.
                    if (info.MetadataDevices.TryGetValue(id, out IMetadataDevice _metadata))
                    {
                        return _metadata.Recorder;
                    }
                    // Events are read by indexer with no ContainsKey check. A null result moves
                    // the scan on to the next system.
                    UserDefinedEvent _event = info.Events[id];
                    if (_event != null)
                        return _event.Recorder;
                }
            }

            return null;
        }

        private static string BuildEventMetaData(List<Guid> deviceIds, List<Guid> groupIds)
        {
            try
            {
                var stream = new MemoryStream();
                using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
                {
                    // The root element rootUnused is written so the reloaded document has a single
                    // element whose InnerXml is just the targetDevices fragment.
                    writer.WriteStartDocument(true);
                    writer.WriteStartElement("rootUnused");

                    writer.WriteStartElement("targetDevices");
                    writer.WriteStartElement("deviceIds");
                    if (deviceIds != null && deviceIds.Count > 0)
                    {
                        foreach (Guid id in deviceIds)
                        {
                            // Device ids are upper-cased with the invariant culture, so
                            // 0f8fad5b-d9cb-469f-a165-70867728950e becomes
                            // 0F8FAD5B-D9CB-469F-A165-70867728950E. Group ids below keep Guid's
                            // default lowercase form.
                            writer.WriteElementString("deviceId", id.ToString().ToUpper(CultureInfo.InvariantCulture));
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("deviceGroupIds");
                    if (groupIds != null && groupIds.Count > 0)
                    {
                        foreach (Guid id in groupIds)
                        {
                            writer.WriteElementString("deviceGroupId", id.ToString());
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();

                    // The stream is rewound and read while still inside the writer's using block,
                    // because disposing XmlTextWriter closes the underlying stream.
                    stream.Position = 0;
                    var document = new XmlDocument();
                    // DTD processing is prohibited on the reload of the freshly written XML.
                    using (var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
                    {
                        document.Load(reader);
                    }

                    // For one device id this yields a targetDevices element holding a deviceIds
                    // element with one deviceId child, followed by an empty deviceGroupIds
                    // element.
                    return document.DocumentElement.InnerXml;
                }
            }
            catch (Exception e)
            {
                // Failures are reported through the environment's exception handler and an empty
                // string is returned, so the recording event is still triggered with that metadata
                // value.
                EnvironmentManager.Instance.ExceptionHandler("BuildEventMetadata", e);
                return "";
            }
        }
    }
}
