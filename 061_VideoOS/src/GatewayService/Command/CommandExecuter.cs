/*
 * Turns gateway requests on cameras, presets, outputs and recording devices into platform SDK
 * calls and wraps each outcome in a Response subtype. Most methods find the target item through
 * the ISDKWrapper using the caller's UserContext. They then post a message, send a blocking
 * message, or hand the work to a new SDKDeviceControl, and they report Success once that call
 * returns. SendDriverCommand alone waits for a reply. It stores a ResponseHandleObject in a static
 * dictionary under a fresh execution id and registers a single DriverResponse receiver on demand.
 * DriverResponseHandler wakes the waiting thread when a reply carrying that id arrives, and the
 * receiver is unregistered once no pending entries remain.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading;
using VideoOS.GatewayService.Command.Data;
using VideoOS.GatewayService.Data;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Live;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.GatewayService.Command
{
    public class CommandExecuter : ICommandExecuter
    {
        //The API (ICommandExecuter) is used in a number of places, hard to make non static without a lot of refactoring.
        //Hence _responseHandleObjects is made static
        private static ConcurrentDictionary<Guid, ResponseHandleObject> _responseHandleObjects = new ConcurrentDictionary<Guid, ResponseHandleObject>();

        /// <summary>
        /// Supplies item lookup and messaging; the internal constructor lets another implementation
        /// be passed in.
        /// </summary>
        private ISDKWrapper _sdkWrapper;
        /// <summary>
        /// Handle returned by RegisterReceiver for the DriverResponse filter, or null while no
        /// receiver is registered. It is read and written only under
        /// driverResponseRegistrationLock.
        /// </summary>
        private object driverResponseRegistration;
        /// <summary>
        /// Serialises registering and unregistering, so concurrent commands create one receiver and
        /// never drop a handle that another command is about to rely on.
        /// </summary>
        private readonly object driverResponseRegistrationLock = new object();

        internal CommandExecuter(ISDKWrapper sdkWrapper)
        {
            _sdkWrapper = sdkWrapper;
        }

        public CommandExecuter()
        {
            _sdkWrapper = new SDKWrapper();
        }

        /// <summary>
        /// Resolves the id as a preset, not a camera, and posts TriggerCommand to it without
        /// waiting. Success means only that the message was posted.
        /// </summary>
        public Response ExecutePtzGoto(Guid ptzGuid, UserContext userContext)
        {
            var sdkItem = _sdkWrapper.GetItem(ptzGuid, Kind.Preset, userContext);

            Message message = new Message(MessageId.Control.TriggerCommand);
            EnvironmentManager.Instance.PostMessage(message, sdkItem.FQID);

            return new Response { TaskResult = TaskResultEnum.Success };
        }

        /// <summary>
        /// Posts the absolute move with the caller's pan, tilt and zoom data attached, and does not
        /// wait for the camera to arrive.
        /// </summary>
        public Response SetPtzAbsolutePosition(Guid cameraId, UserContext userContext, PTZMoveAbsoluteCommandData data)
        {
            var sdkItem = _sdkWrapper.GetItem(cameraId, Kind.Camera, userContext);

            Message message = new Message(MessageId.Control.PTZMoveAbsoluteCommand, data);
            _sdkWrapper.PostMessage(message, sdkItem.FQID);

            return new Response { TaskResult = TaskResultEnum.Success };
        }

        /// <summary>
        /// Uses a blocking send. The wrapper throws when no reply comes back, so index 0 exists,
        /// and the first reply is cast to the position data; a reply of another type makes the cast
        /// throw.
        /// </summary>
        public PtzAbsolutePositionResponse GetPtzAbsolutePosition(Guid cameraId, UserContext userContext)
        {
            var sdkItem = _sdkWrapper.GetItem(cameraId, Kind.Camera, userContext);

            PTZGetAbsoluteRequestData data = (PTZGetAbsoluteRequestData)_sdkWrapper.SendMessage(MessageId.Control.PTZGetAbsoluteRequest, sdkItem.FQID)[0];
            
            return new PtzAbsolutePositionResponse { TaskResult = TaskResultEnum.Success, Pan = data.Pan, Tilt = data.Tilt, Zoom = data.Zoom };
        }

        /// <summary>
        /// Maps the task type to a control message and posts it to the output. GetState has no
        /// mapping, so it ends in the exception from ConvertToMessageId before anything is posted.
        /// </summary>
        public Response ExecuteOutput(Guid outputGuid, UserContext userContext, OutputTaskType taskType)
        {
            var item = _sdkWrapper.GetItem(outputGuid, Kind.Output, userContext);

            string messageId = ConvertToMessageId(taskType);
            EnvironmentManager.Instance.PostMessage(new Message(messageId), item.FQID);
            return new Response { TaskResult = TaskResultEnum.Success };
        }

        /// <summary>
        /// Fetches a live frame scaled to width and height. Item1 of the tuple is the frame time
        /// and Item2 is the JPEG as Base64.
        /// </summary>
        public JpegDataResponse GetLiveJpeg(Guid cameraGuid, UserContext userContext, int width, int height)
        {
            var sdkItem = _sdkWrapper.GetItem(cameraGuid, Kind.Camera, userContext);
            if (sdkItem == null) 
                throw new DRARIVELException("Camera not found");

            Tuple<DateTime, string> data = _sdkWrapper.GetLiveJpeg(sdkItem.FQID, userContext, width, height);
           
            return new JpegDataResponse { TaskResult = TaskResultEnum.Success, FrameDateTime = data.Item1, JpegDataAsBase64 = data.Item2 };
        }

         /// <summary>
         /// Reads a recorded frame at atTimeStamp through a new SDKDeviceControl, with no item
         /// lookup through the wrapper.
         /// </summary>
         public JpegDataResponse GetJpeg(UserContext userContext, Guid cameraId, DateTime atTimeStamp)
        {
            SDKDeviceControl sdkDeviceControl = new SDKDeviceControl();
            Tuple<DateTime, string> data = sdkDeviceControl.GetVideoFrame(userContext, cameraId, atTimeStamp);
            return new JpegDataResponse { TaskResult = TaskResultEnum.Success, FrameDateTime = data.Item1, JpegDataAsBase64 = data.Item2 };
        }

        /// <summary>
        /// Returns an IOStateResponse that carries the state's enum name as text, although the
        /// declared return type is Response.
        /// </summary>
        public Response GetOutputState(UserContext userContext, Guid outputId)
        {
            SDKDeviceControl sdkDeviceControl = new SDKDeviceControl();
            IOState ioState = sdkDeviceControl.OutputGetState(userContext, outputId);
            return new IOStateResponse { TaskResult = TaskResultEnum.Success, IOState = ioState.ToString() };                            
        }

        /// <summary>
        /// Wraps the single device in a list because the SDK call takes a batch.
        /// </summary>
        public Response StartRecording(UserContext userContext, Guid deviceGuid)
        {
            SDKDeviceControl sdkDeviceControl = new SDKDeviceControl();  
            sdkDeviceControl.StartRecording(userContext, new List<Guid>() {deviceGuid});
            return new Response { TaskResult = TaskResultEnum.Success };                            
        }        
        
        public Response StopRecording(UserContext userContext, Guid deviceGuid)
        {
            SDKDeviceControl sdkDeviceControl = new SDKDeviceControl();  
            sdkDeviceControl.StopRecording(userContext, new List<Guid>() {deviceGuid});
            return new Response { TaskResult = TaskResultEnum.Success };                            
        }

        /// <summary>
        /// SetAuxOn and SetAuxOff share SetAux and differ only in the flag passed.
        /// </summary>
        public Response SetAuxOn(UserContext userContext, Guid deviceGuid, int auxNr)
        {
            SDKDeviceControl sdkDeviceControl = new SDKDeviceControl();
            sdkDeviceControl.SetAux(userContext, deviceGuid, auxNr, true);
            return new Response { TaskResult = TaskResultEnum.Success };                            
        }

        public Response SetAuxOff(UserContext userContext, Guid deviceGuid, int auxNr)
        {
            SDKDeviceControl sdkDeviceControl = new SDKDeviceControl();  
            sdkDeviceControl.SetAux(userContext, deviceGuid, auxNr, false);
            return new Response { TaskResult = TaskResultEnum.Success };                            
        }      

        public Response PTZActivatePatrollingProfile(UserContext userContext, Guid deviceId, Guid patrollingProfileId)
        {
            var sdkDeviceControl = new SDKDeviceControl();
            
            sdkDeviceControl.PTZActivatePatrollingSchema(userContext, deviceId, patrollingProfileId);
            return new Response { TaskResult = TaskResultEnum.Success };
        }

        public Response PTZDeactivatePatrollingProfile(UserContext userContext, Guid deviceId, Guid patrollingProfileId)
        {
            var sdkDeviceControl = new SDKDeviceControl();

            sdkDeviceControl.PTZDeactivatePatrollingSchema(userContext, deviceId, patrollingProfileId);
            return new Response { TaskResult = TaskResultEnum.Success };
        }

        /// <summary>
        /// Reserve and release share ReservePTZ, with true to take the session and false to give it
        /// up.
        /// </summary>
        public Response PTZReserve(UserContext userContext, Guid cameraGuid)
        {
            SDKDeviceControl sdkDeviceControl = new SDKDeviceControl();
            sdkDeviceControl.ReservePTZ(userContext, cameraGuid, true);
            return new Response { TaskResult = TaskResultEnum.Success };
        }

        public Response PTZRelease(UserContext userContext, Guid cameraGuid)
        {
            SDKDeviceControl sdkDeviceControl = new SDKDeviceControl();
            sdkDeviceControl.ReservePTZ(userContext, cameraGuid, false);
            return new Response { TaskResult = TaskResultEnum.Success };
        }

        public Response PTZExtend(UserContext userContext, Guid cameraGuid)
        {
            SDKDeviceControl sdkDeviceControl = new SDKDeviceControl();
            sdkDeviceControl.ExtendPTZ(userContext, cameraGuid);
            return new Response { TaskResult = TaskResultEnum.Success };
        }

        public Response PTZGetSessionInfo(UserContext userContext, Guid cameraGuid)
        {
            SDKDeviceControl sdkDeviceControl = new SDKDeviceControl();
            var ptzSessionInfo = sdkDeviceControl.GetPTZSessionInfo(userContext, cameraGuid);
            return new PtzSessionInfoResponse { TaskResult = TaskResultEnum.Success, ptzSessionInfo = ptzSessionInfo };
        }
        /// <summary>
        /// Looks the device up as a camera, microphone, speaker or metadata item, turns the
        /// sequence kind into its type guid, and asks for sequences around Time. The search is
        /// bounded by TimeBefore/MaxCountBefore before Time and TimeAfter/MaxCountAfter after it.
        /// </summary>
        public Response ExecuteGetSequences(Guid deviceId, UserContext userContext, string task, GetSequencesRequestData postData)
        {
            var sdkItem = _sdkWrapper.GetRecordingDeviceItem(deviceId, userContext);
            Guid sequenceTypeId = ConvertSequenceEnumToGuid(postData.SequenceType);

            var seqs = VideoOS.Platform.Util.InternalCommandService.Instance.SequencesGetAroundWithSpan(sdkItem.FQID, sequenceTypeId,
                postData.Time, postData.TimeBefore, postData.MaxCountBefore, postData.TimeAfter, postData.MaxCountAfter, true);

            return new SequenceDataResponse(seqs);
        }

        /// <summary>
        /// timeout is in milliseconds, as WaitOne reads it. Zero posts and returns success at once
        /// without any reply; Timeout.Infinite (-1) waits without limit.
        /// </summary>
        public Response SendDriverCommand(Guid deviceId, Guid kindId, UserContext userContext, int timeout, DriverCommandData data)
        {
            var sdkItem = _sdkWrapper.GetItem(deviceId, kindId, userContext);

            Message message = new Message(MessageId.Control.DriverCommand, data);

            if (timeout == 0)
            {
                _sdkWrapper.PostMessage(message, sdkItem.FQID);
                return new DriverCommandSuccessResponse();
            }
            else
            {
                // The id travels in SyncObject so the handler can match the driver's reply to this
                // call.
                Guid executionId = Guid.NewGuid();
                data.SyncObject = executionId;

                // prepare to receive driver response
                ResponseHandleObject responseHandleObject = new ResponseHandleObject();
                // The entry is added before posting so that a fast reply finds it; TryAdd fails
                // only if the new Guid is already a key.
                if (!_responseHandleObjects.TryAdd(executionId, responseHandleObject))
                    return new DriverCommandErrorResponse("Failed to prepare the command", DriverCommandErrorReason.Undefined);

                // Only the first awaited command with no receiver registers one; later ones reuse
                // it until RemoveCommandFromResponseHandleObjects drops it.
                lock (driverResponseRegistrationLock)
                {
                    if (driverResponseRegistration == null)
                        driverResponseRegistration = _sdkWrapper.RegisterReceiver(new MessageReceiver(DriverResponseHandler),
                                                         new MessageIdFilter(MessageId.Control.DriverResponse));
                }
               
                // Posting comes after registration so the reply cannot arrive before anyone
                // listens.
                _sdkWrapper.PostMessage(message, sdkItem.FQID);

                // wait until we get a response or we reach the timeout.
                if (responseHandleObject.Event.WaitOne(timeout))
                {
                    DriverResponseData driverResponseData = responseHandleObject.ResponseData;
                    if (driverResponseData == null)
                    {
                        RemoveCommandFromResponseHandleObjects(executionId);
                        return new DriverCommandErrorResponse("Response data is null", DriverCommandErrorReason.Undefined);
                    }
                    
                    // A successful reply passes on the driver's response text; otherwise its
                    // ErrorText is returned with reason CommandError.
                    Response response;
                    if (driverResponseData.Success)
                        response = new DriverCommandSuccessResponse(driverResponseData.Response);
                    else
                        response = new DriverCommandErrorResponse(driverResponseData.ErrorText, DriverCommandErrorReason.CommandError);

                    // Removing the entry may unregister the receiver if this was the last pending
                    // command.
                    RemoveCommandFromResponseHandleObjects(executionId);
                    return response;
                }

                // After a timeout the entry is removed, so a late reply finds no match and is
                // ignored by the handler.
                RemoveCommandFromResponseHandleObjects(executionId);
                return new DriverCommandErrorResponse("Timeout reached", DriverCommandErrorReason.Timeout);
            }
        }

        /// <summary>
        /// Removes the entry under the registration lock. When the dictionary becomes empty, it
        /// unregisters the receiver and clears the handle, so the next awaited command registers
        /// afresh.
        /// </summary>
        private void RemoveCommandFromResponseHandleObjects(Guid commandExecutionId)
        {
            lock (driverResponseRegistrationLock)
            {
                if (driverResponseRegistration == null)
                    return;

                if (_responseHandleObjects.TryRemove(commandExecutionId, out var _))
                {
                    if (_responseHandleObjects.Count == 0)
                    {
                        _sdkWrapper.UnregisterReceiver(driverResponseRegistration);
                        driverResponseRegistration = null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs for each DriverResponse message. It ignores replies without DriverResponseData,
        /// without a Guid SyncObject, or with no pending entry. It stores the data before setting
        /// the event so the woken thread reads it, and it always returns null.
        /// </summary>
        private object DriverResponseHandler(Message responseMessage, FQID fqidDes, FQID fqidSrc)
        {
            if (responseMessage == null || responseMessage.Data == null)
            {
                return null;
            }

            if (responseMessage.Data is DriverResponseData driverResponseData)
            {
                var syncObject = driverResponseData.SyncObject;
                if (syncObject is Guid executionId)
                {
                    if (_responseHandleObjects.TryGetValue(executionId, out var responseObject))
                    {
                        responseObject.ResponseData = driverResponseData;
                        responseObject.Event.Set();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Pairs an unsignalled ManualResetEvent with the slot the handler fills; the handler sets
        /// the event only after filling the slot.
        /// </summary>
        class ResponseHandleObject
        {
            public ManualResetEvent Event { get; set; } = new ManualResetEvent(false);
            public DriverResponseData ResponseData;
        }

        /// <summary>
        /// Only Activate, Deactivate and Trigger map to messages; any other value throws
        /// InvalidParameterDRARIVELException.
        /// </summary>
        private string ConvertToMessageId(OutputTaskType taskType)
        {
            switch (taskType)
            {
                case OutputTaskType.Activate:
                    return MessageId.Control.OutputActivate;

                case OutputTaskType.Deactivate:
                    return MessageId.Control.OutputDeactivate;

                case OutputTaskType.Trigger:
                    return MessageId.Control.TriggerCommand;
            }

            throw new InvalidParameterDRARIVELException("Unkown messageId type");
        }

        /// <summary>
        /// Maps each of the three sequence kinds to the SDK's type guid; any other value throws.
        /// </summary>
        private static Guid ConvertSequenceEnumToGuid(SequenceEnumType sequenceEnumType)
        {
            switch (sequenceEnumType)
            {
                case SequenceEnumType.MotionSequence:
                    return DataType.SequenceTypeGuids.MotionSequence;
                case SequenceEnumType.RecordingSequence:
                    return DataType.SequenceTypeGuids.RecordingSequence;
                case SequenceEnumType.RecordingWithTriggerSequence:
                    return DataType.SequenceTypeGuids.RecordingWithTriggerSequence;
            }

            throw new InvalidParameterDRARIVELException("Unkown sequence enum type");
        }
    }
}
