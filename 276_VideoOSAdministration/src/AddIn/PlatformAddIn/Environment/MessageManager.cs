/*
 * Routes platform messages aimed at the administration client to actions on configured devices and
 * servers. RegisterMessages binds one handler per message id. Each handler resolves the
 * destination FQID to a device through the offline configuration manager and calls the matching
 * device proxy to move a PTZ camera, switch or trigger an output, go to a preset, post an event,
 * update the license request or send a driver command. Driver commands answer asynchronously: the
 * proxy calls ProcessDriverCommandResponse, which posts a DriverResponse message carrying the
 * caller's sync object. Between calls the code keeps a lazily built events REST client, which
 * later trigger messages reuse.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Administration.Client;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Telemetry;
using VideoOS.Utilities.Validation;

namespace VideoOS.Administration.AddIn.PlatformAddIn.Environment
{
    internal static partial class MessageManager
    {
        /// <summary>
        /// Each registration pairs a handler with a MessageIdFilter, so a handler receives only
        /// messages of its own id. The handlers return null as their reply. The one exception is
        /// the absolute-position request, which can return the position data.
        /// </summary>
        public static void RegisterMessages()
        {
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(TriggerMessage), new MessageIdFilter(MessageId.Control.TriggerCommand));
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(LicenseRequestChangedHandler), new MessageIdFilter(MessageId.System.LicenseAutomaticUpdateRequest));
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(DriverCommandHandler), new MessageIdFilter(MessageId.Control.DriverCommand));
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(OutputActivateHandler), new MessageIdFilter(MessageId.Control.OutputActivate));
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(OutputDeactivateHandler), new MessageIdFilter(MessageId.Control.OutputDeactivate));
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(PTZMoveCommandHandler), new MessageIdFilter(MessageId.Control.PTZMoveCommand));
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(PTZMoveAbsoluteCommandHandler), new MessageIdFilter(MessageId.Control.PTZMoveAbsoluteCommand));
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(PTZMoveStartCommandHandler), new MessageIdFilter(MessageId.Control.PTZMoveStartCommand));
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(PTZMoveStopCommandHandler), new MessageIdFilter(MessageId.Control.PTZMoveStopCommand));
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(PTZRectangleCommandHandler), new MessageIdFilter(MessageId.Control.PTZRectangleCommand));
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(PTZCenterCommandHandler), new MessageIdFilter(MessageId.Control.PTZCenterCommand));
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(PTZGetAbsoluteRequestHandler), new MessageIdFilter(MessageId.Control.PTZGetAbsoluteRequest));
        }

        #region PTZ

        /// <summary>
        /// Used by every PTZ handler. It logs and returns null in three cases: the FQID is null or
        /// not a camera, no configured device has its ObjectId, or the device has no PTZ proxy.
        /// Callers treat null as a reason to skip the command, but they still send their telemetry.
        /// </summary>
        private static PtzDeviceProxy GetPtzDeviceProxy(VideoOS.Platform.FQID deviceId)
        {
            if (deviceId == null || deviceId.Kind != Kind.Camera)
            {
                VideoOS.Administration.Client.App.Logger.LogError("PTZ command failed as the specified device was not valid.");
                return null;
            }
            VideoOS.Common.Integration.Configuration.Device device = StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceByDeviceId(deviceId.ObjectId);
            if (device == null)
            {
                VideoOS.Administration.Client.App.Logger.LogError("PTZ command failed as the device with ID {0} could not be found.", deviceId.ObjectId.ToString());
                return null;
            }
            PtzDeviceProxy ptz = DeviceProxies.GetDeviceProxyPtz(device);
            if (ptz == null)
            {
                VideoOS.Administration.Client.App.Logger.LogError("PTZ command failed as the device with ID {0} was not a PTZ device.", deviceId.ObjectId.ToString());
                return null;
            }
            return ptz;
        }



        /// <summary>
        /// Handles moving a ptz device view to a specified location and zoom.
        /// </summary>
        /// <param name="message">C should move the camera view so that the specified point is a the center of the view using the specified zoom.</param>
        /// <param name="destination">FQID of the PTZ device</param>
        /// <param name="sender">unused</param>
        /// <returns>unused</returns>
        private static object PTZCenterCommandHandler(Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID sender)
        {
            PtzDeviceProxy ptz = GetPtzDeviceProxy(destination);
            if (ptz != null)
            {
                // A payload of any other type is ignored, so only the telemetry below is sent.
                if (message.Data is PTZCenterCommandData centerData)
                {
                    // RefWidth and RefHeight give the frame size that CenterX and CenterY are
                    // measured in, so the point is handed over together with its reference frame.
                    ptz.CenterOnPositionInView(
                        centerData.CenterX,
                        centerData.CenterY,
                        centerData.RefWidth,
                        centerData.RefHeight,
                        0,
                        0,
                        centerData.Zoom);
                }
            }
            // Telemetry is sent whether or not the command reached a device.
            new TrackEventData(MessageId.Control.PTZCenterCommand).Send(telemetryRateLimited: false);
            return null;
        }

        private static object PTZRectangleCommandHandler(Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID sender)
        {
            PtzDeviceProxy ptz = GetPtzDeviceProxy(destination);
            if (ptz != null)
            {
                if (message.Data is PTZRectangleCommandData rectangleData)
                {
                    // The rectangle edges are passed with the reference frame size they are
                    // measured in, as in the centre command above.
                    ptz.CenterAndZoomToRectangle(
                        rectangleData.Left,
                        rectangleData.Top,
                        rectangleData.Right,
                        rectangleData.Bottom,
                        rectangleData.RefWidth,
                        rectangleData.RefHeight,
                        0,
                        0);
                }
            }
            new TrackEventData(MessageId.Control.PTZRectangleCommand).Send(telemetryRateLimited: false);
            return null;
        }

        private static object PTZMoveStopCommandHandler(Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID sender)
        {
            PtzDeviceProxy ptz = GetPtzDeviceProxy(destination);
            if (ptz != null)
            {
                // A stop needs no payload, so message.Data is not examined.
                ptz.MoveStop();
            }
            new TrackEventData(MessageId.Control.PTZMoveStopCommand).Send(telemetryRateLimited: false);
            return null;
        }

        private static object PTZMoveStartCommandHandler(Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID sender)
        {
            PtzDeviceProxy ptz = GetPtzDeviceProxy(destination);
            if (ptz != null)
            {

                // args stays null when the payload is neither start-command type, and then no move
                // is issued.
                VideoOS.Common.Integration.Drivers.PtzArgs args = null;
                // The V1 payload has a signed value per axis and one shared Speed. Each axis
                // becomes a direction of -1, 0 or 1 taken from its sign, and its speed is the
                // absolute value of axis times Speed. Example: Pan -0.5, Tilt 0, Zoom 0.25 and
                // Speed 0.8 give Pan -1 with PanSpeed 0.4, Tilt 0 with TiltSpeed 0, and Zoom 1
                // with ZoomSpeed 0.2.
                if (message.Data is PTZMoveStartCommandData data) // V1 API
                {
                    //Start PTZ movement in specified direction
                    args = new VideoOS.Common.Integration.Drivers.PtzArgs() { Normalized = true };
                    args.Pan = 0;
                    if (data.Pan < 0)
                        args.Pan = -1;
                    else if (data.Pan > 0)
                        args.Pan = 1;
                    args.PanSpeed = Math.Abs(data.Pan * data.Speed);
                    args.Tilt = 0;
                    if (data.Tilt < 0)
                        args.Tilt = -1;
                    else if (data.Tilt > 0)
                        args.Tilt = 1;
                    args.TiltSpeed = Math.Abs(data.Tilt * data.Speed);
                    args.Zoom = 0;
                    if (data.Zoom < 0)
                        args.Zoom = -1;
                    else if (data.Zoom > 0)
                        args.Zoom = 1;
                    args.ZoomSpeed = Math.Abs(data.Zoom * data.Speed);
                }
                else if (message.Data is PTZMoveStartCommandData2 data2) // V2 API
                {
                    // The V2 payload already holds a separate direction and speed for each axis,
                    // so its values are copied across unchanged.
                    args = new VideoOS.Common.Integration.Drivers.PtzArgs()
                    {
                        Normalized = true,
                        Pan = data2.Pan,
                        PanSpeed = data2.PanSpeed,
                        Tilt = data2.Tilt,
                        TiltSpeed = data2.TiltSpeed,
                        Zoom = data2.Zoom,
                        ZoomSpeed = data2.ZoomSpeed
                    };
                }
                if (args != null)
                    ptz.Move(args);
            }
            // Sent without the telemetryRateLimited argument, unlike the centre, rectangle, stop
            // and get-position handlers, which pass false.
            new TrackEventData(MessageId.Control.PTZMoveStartCommand).Send();
            return null;
        }

        private static object PTZGetAbsoluteRequestHandler(Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID sender)
        {
            PtzDeviceProxy ptz = GetPtzDeviceProxy(destination);
            if (ptz != null)
            {
                // A null position from the proxy falls through to the telemetry call and a null
                // reply.
                VideoOS.Common.Integration.Drivers.PtzArgs args = ptz.GetAbsolutePosition();
                if (args != null)
                {
                    PTZGetAbsoluteRequestData absData = new PTZGetAbsoluteRequestData();
                    absData.Pan = args.Pan;
                    absData.Tilt = args.Tilt;
                    absData.Zoom = args.Zoom;
                    // Returning here gives the requester the pan, tilt and zoom as the reply
                    // object. It also skips the telemetry call below, so telemetry is recorded
                    // only when no position was obtained.
                    return absData;
                }
            }
            new TrackEventData(MessageId.Control.PTZGetAbsoluteRequest).Send(telemetryRateLimited: false);
            return null;
        }

        private static object PTZMoveAbsoluteCommandHandler(Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID sender)
        {
            PtzDeviceProxy ptz = GetPtzDeviceProxy(destination);
            if (ptz != null)
            {
                if (message.Data is PTZMoveAbsoluteCommandData data)
                {
                    // The single Speed value in the message is applied to all three axes.
                    // Normalized is set as in the other move handlers.
                    VideoOS.Common.Integration.Drivers.PtzArgs args = new VideoOS.Common.Integration.Drivers.PtzArgs()
                    {
                        Normalized = true,
                        Pan = data.Pan,
                        PanSpeed = data.Speed,
                        Tilt = data.Tilt,
                        TiltSpeed = data.Speed,
                        Zoom = data.Zoom,
                        ZoomSpeed = data.Speed
                    };
                    ptz.MoveAbsolute(args);
                }
            }
            // Like the start handler, this omits the telemetryRateLimited argument.
            new TrackEventData(MessageId.Control.PTZMoveAbsoluteCommand).Send();
            return null;
        }

        private static object PTZMoveCommandHandler(Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID sender)
        {
            PtzDeviceProxy ptz = GetPtzDeviceProxy(destination);
            if (ptz != null)
            {
                // The payload is a direction name string. Any other payload type leads only to
                // telemetry.
                if (message.Data is string command)
                {
                    // Home is handled by its own proxy call and builds no PtzArgs.
                    if (command == "Home")
                    {
                        ptz.MoveHome();
                    }
                    else
                    {
                        VideoOS.Common.Integration.Drivers.PtzArgs args = new VideoOS.Common.Integration.Drivers.PtzArgs() { Normalized = true };

                        // Up and Down set Tilt to -1 and 1, Right and Left set Pan to 1 and -1,
                        // and ZoomIn and ZoomOut set Zoom to 1 and -1, each with speed 1 on every
                        // axis it sets. Diagonal names set both Tilt and Pan; for example, UpLeft
                        // gives Tilt -1 and Pan -1, both at speed 1.
                        switch (command)
                        {
                            case "Up":
                                {
                                    args.Tilt = -1;
                                    args.TiltSpeed = 1;
                                    break;
                                }
                            case "UpRight":
                                {
                                    args.Tilt = -1;
                                    args.TiltSpeed = 1;
                                    args.Pan = 1;
                                    args.PanSpeed = 1;
                                    break;
                                }
                            case "Right":
                                {
                                    args.Pan = 1;
                                    args.PanSpeed = 1;
                                    break;
                                }
                            case "DownRight":
                                {
                                    args.Tilt = 1;
                                    args.TiltSpeed = 1;
                                    args.Pan = 1;
                                    args.PanSpeed = 1;
                                    break;
                                }
                            case "Down":
                                {
                                    args.Tilt = 1;
                                    args.TiltSpeed = 1;
                                    break;
                                }
                            case "DownLeft":
                                {
                                    args.Tilt = 1;
                                    args.TiltSpeed = 1;
                                    args.Pan = -1;
                                    args.PanSpeed = 1;
                                    break;
                                }
                            case "Left":
                                {
                                    args.Pan = -1;
                                    args.PanSpeed = 1;
                                    break;
                                }
                            case "UpLeft":
                                {
                                    args.Tilt = -1;
                                    args.TiltSpeed = 1;
                                    args.Pan = -1;
                                    args.PanSpeed = 1;
                                    break;
                                }
                            case "ZoomIn":
                                {
                                    args.Zoom = 1;
                                    args.ZoomSpeed = 1;
                                    break;
                                }
                            case "ZoomOut":
                                {
                                    args.Zoom = -1;
                                    args.ZoomSpeed = 1;
                                    break;
                                }
                        }

                        // A name that matches no case still reaches MoveRelative, with the args
                        // the switch left untouched.
                        ptz.MoveRelative(args);
                    }
                }
            }
            // Omits the telemetryRateLimited argument, as the other move handlers do.
            new TrackEventData(MessageId.Control.PTZMoveCommand).Send();
            return null;
        }

        #endregion

        private static object LicenseRequestChangedHandler(Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID source)
        {
            // Without the GENERIC_WRITE application permission nothing is sent to the management
            // server, but telemetry below is still recorded.
            if (StaticApp.App.HasApplicationPermission("GENERIC_WRITE"))
            {
                // The license request part is updated before the automatic activation is queued.
                // If the update throws a VmoException, no activation is queued. Only VmoException
                // is caught and logged; any other exception type leaves the handler.
                try
                {
                    StaticApp.App.VmoClient.ManagementServer.UpdateQuadaRoLicenseRequestPart(DRARIVELLicenseSupplier.DrarivelLicenseRequest);
                    StaticApp.App.VmoClient.ManagementServer.QueueAutomaticActivation();
                }
                catch (Management.VmoClient.VmoException e)
                {
                    VideoOS.Administration.Client.App.Logger.LogError("'LicenseRequestChangedHandler' failed. Exception = {0}, Message = {1}", e.GetType(), e.Message);
                }
            }
            new TrackEventData(MessageId.System.LicenseAutomaticUpdateRequest).Send(telemetryRateLimited: false);

            return null; //Don't care about response message
        }


        // event triggers (separate from generic event) are unconditional triggers which are not dependent on any data like generic event - 
        // event triggers are global even if they are configured on a device - it is one big pool
        private static VideoOS.EventServer.Events.RestApi.Client.IClient _eventsClientRest = null;

        private static object TriggerMessage(Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID source)
        {
            // dest.Kind selects the action, and each branch sends telemetry naming that Kind. A
            // null destination or an unknown kind is reported only through telemetry.
            if (dest != null)
            {
                if (dest.Kind == Kind.Preset)
                {
                    try
                    {
                        // For a preset FQID, ParentId identifies the camera device and
                        // ObjectIdString is the preset passed to GotoPreset. A failure is shown in
                        // an exception dialog instead of being thrown to the sender.
                        DeviceProxies.GetDeviceProxyPreset(StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceByDeviceId(dest.ParentId)).GotoPreset(dest.ObjectIdString);
                    }
                    catch (Exception e)
                    {
                        EnvironmentManager.Instance.ExceptionDialog("Trigger.Preset", e);
                    }
                    new TrackEventData(MessageId.Control.TriggerCommand, info: "Kind.Preset").Send(telemetryRateLimited: false);
                }
                else if (dest.Kind == Kind.Matrix)
                {
                    // Stand-alone Matrix not available in DRARIVEL currently, so communicate this back to calling PlugIn
                    EnvironmentManager.Instance.ExceptionDialog("Matrix Not Implemented", new NotImplementedException("Matrix not implemented"));
                    new TrackEventData(MessageId.Control.TriggerCommand, info: "Kind.Matrix").Send(telemetryRateLimited: false);
                }
                else if (dest.Kind == Kind.Output)
                {
                    try
                    {
                        // An output trigger uses the output's own ObjectId as the device id and
                        // passes a zero-length TimeDuration.
                        DeviceProxies.GetDeviceProxyOutput(StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceByDeviceId(dest.ObjectId)).TriggerOutput(new RecorderWebservice.Shared.TimeDuration { MicroSeconds = 0 });
                    }
                    catch (Exception e)
                    {
                        EnvironmentManager.Instance.ExceptionDialog("Trigger.Output", e);
                    }
                    new TrackEventData(MessageId.Control.TriggerCommand, info: "Kind.Output").Send(telemetryRateLimited: false);
                }
                else if (dest.Kind == Kind.TriggerEvent)
                {
                    try
                    {
                        // The wait cursor covers building the client on first use and starting the
                        // post.
                        using (new VideoOS.Common.Controls.WaitCursor())
                        {
                            // The client is built once, for the server of the site that is current
                            // at that first call, and is kept in the static field for every later
                            // TriggerEvent message.
                            if (_eventsClientRest== null)
                            {
                                _eventsClientRest = new VideoOS.EventServer.Events.RestApi.Client.EventsRestApiClientManager(new VideoOS.EventServer.Communication.Rest.Client.RestApiCustomHeaderFactory().CreateHeaders).Get(VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId);
                            }

                            // Posts an event whose Type is the trigger event's ObjectId. The
                            // returned task is not awaited, so the handler returns without waiting
                            // for the event server to answer.
                            var task = _eventsClientRest.Events_PostAsync(new VideoOS.EventServer.Events.RestApi.Client.PostEventBody
                            {
                                Type = dest.ObjectId,
                            });
                            task.ConfigureAwait(false);
                        }
                    }
                    catch (Exception e)
                    {
                        // The result of ShowExceptionCheck4Rethrow decides whether the exception
                        // is rethrown. When it returns false, the handler goes on to send
                        // telemetry as it does on success.
                        if (StaticApp.App.ShowExceptionCheck4Rethrow(e))
                            throw; 
                    }

                    // Send telemetry
                    new TrackEventData(MessageId.Control.TriggerCommand, info: "Kind.TriggerEvent").Send(telemetryRateLimited: false);
                }
                else
                {
                    // The Kind value is written into the telemetry info text so that unhandled
                    // kinds can be told apart.
                    new TrackEventData(MessageId.Control.TriggerCommand, info: $"Destination invalid guid: {dest.Kind}").Send(telemetryRateLimited: false);
                }

            }
            else
            {
                new TrackEventData(MessageId.Control.TriggerCommand, info: "Destination is null").Send(telemetryRateLimited: false);
            }
            return null; //Don't care about response message
        }

        /// <summary>
        /// Activate output 
        /// </summary>
        /// <param name="message"></param>
        /// <param name="dest"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private static object OutputActivateHandler(Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID source)
        {
            // Only Output-kind destinations are acted on. Other kinds and a null destination are
            // reported through telemetry alone.
            if (dest != null)
            {
                if (dest.Kind == Kind.Output)
                {
                    try
                    {
                        var device = StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceByDeviceId(dest.ObjectId);
                        if (device == null)
                        {
                            VideoOS.Administration.Client.App.Logger.LogError("'OutputActivate' failed as the device with ID {0} could not be found.", dest.ObjectId.ToString());
                            // This early return skips the telemetry call, so an unknown device
                            // leaves only this log entry.
                            return null;
                        }
                        // Sets the output state to Active through SetOutput, whereas a trigger
                        // message on an output calls TriggerOutput.
                        DeviceProxies.GetDeviceProxyOutput(device).SetOutput(VideoOS.Common.Integration.Drivers.IOState.Active);
                    }
                    catch (Exception e)
                    {
                        // Any proxy failure is shown in a dialog, and the handler then continues
                        // to its telemetry.
                        EnvironmentManager.Instance.ExceptionDialog("OutputActivate", e);
                    }
                    //Telemetry
                    new TrackEventData(MessageId.Control.OutputActivate, info: "Kind.Output").Send(telemetryRateLimited: false);
                }
                else
                {
                    new TrackEventData(MessageId.Control.OutputActivate, info: $"Destination invalid guid: {dest.Kind}").Send(telemetryRateLimited: false);
                }

            }
            else
            {
                new TrackEventData(MessageId.Control.OutputActivate, info: "Destination is null").Send(telemetryRateLimited: false);
            }
            return null;
        }

        /// <summary>
        /// Deactivate output
        /// </summary>
        /// <param name="message"></param>
        /// <param name="dest"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private static object OutputDeactivateHandler(Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID source)
        {
            if (dest != null)
            {
                if (dest.Kind == Kind.Output)
                {
                    try
                    {
                        // Mirrors the activate handler; only the target IOState differs.
                        var device = StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceByDeviceId(dest.ObjectId);
                        if (device == null)
                        {
                            VideoOS.Administration.Client.App.Logger.LogError("'OutputDeactivate' failed as the device with ID {0} could not be found.", dest.ObjectId.ToString());
                            // As in the activate handler, this return skips the telemetry call.
                            return null;
                        }
                        // Sets the output state to Inactive.
                        DeviceProxies.GetDeviceProxyOutput(device).SetOutput(VideoOS.Common.Integration.Drivers.IOState.Inactive);
                    }
                    catch (Exception e)
                    {
                        EnvironmentManager.Instance.ExceptionDialog("OutputDeactivate", e);
                    }
                    //Telemetry
                    new TrackEventData(MessageId.Control.OutputDeactivate, info: "Kind.Output").Send(telemetryRateLimited: false);
                }
                else
                {
                    new TrackEventData(MessageId.Control.OutputDeactivate, info: $"Destination invalid guid: {dest.Kind}").Send(telemetryRateLimited: false);
                }

            }
            else
            {
                new TrackEventData(MessageId.Control.OutputDeactivate, info: "Destination is null").Send(telemetryRateLimited: false);
            }
            return null;
        }

        private static object DriverCommandHandler(Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID source)
        {
            // The as-cast leaves data null when the payload is of another type.
            DriverCommandData data = message.Data as DriverCommandData;

            try
            {
                data.NullCheck();
                dest.NullCheck();

                // The command is sent asynchronously, with data as the callback state.
                // ProcessDriverCommandResponse receives that state back and posts the reply, so
                // this handler returns before the device answers.
                DeviceProxies.GetDeviceProxyCamera(StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceByDeviceId(dest.ObjectId)).
                    SendDriverCommandWithResponseAsync(data.Command, data.Parameter, data, ProcessDriverCommandResponse);
            }
            catch (Exception ex)
            {
                // A failure before the command is sent is answered at once with Success false and
                // the exception message as the error text, addressed by the caller's SyncObject.
                PostDriverResponse(ex.Message, data.SyncObject, false);
            }
            // Telemetry is sent on both the success and the failure path.
            new TrackEventData(MessageId.Control.DriverCommand).Send(telemetryRateLimited: false);

            return null; //Don't care about response message
        }

        private static void ProcessDriverCommandResponse(string response, object callBackData)
        {
            // Callback state that is not DriverCommandData produces no reply message.
            DriverCommandData data = callBackData as DriverCommandData;
            if (data != null)
            {
                // A null response counts as failure, and so does one that starts with ERROR in any
                // letter case. For example, "Error: timeout" gives false and "OK" gives true.
                bool success = (response != null ? !response.StartsWith("ERROR", StringComparison.OrdinalIgnoreCase) : false);
                PostDriverResponse(response, data.SyncObject, success);
            }
        }

        /// <summary>
        /// Answers a driver command with a DriverResponse message for the sender waiting on its
        /// sync object; a failure's text goes into ErrorText.
        /// </summary>
        private static void PostDriverResponse(string response, object syncObject, bool success)
        {
            // Success decides which field holds the text. For example, success with "OK" sets
            // Response to "OK" and ErrorText to empty, while failure with "ERROR x" sets Response
            // to empty and ErrorText to "ERROR x".
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.DriverResponse,
                new DriverResponseData()
                {
                    Response = success ? response : string.Empty,
                    SyncObject = syncObject,
                    Success = success,
                    ErrorText = success ? string.Empty : response
                }));
        }

    }
}
