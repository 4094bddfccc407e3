using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Provides command from client to server e.g. output, ptz
    /// </summary>
    public partial class ServerCommandController : IServerCommandControllerInterface,
        Common.IEdgeRetrievalServerCommunication, Common.IViewServerCommunication, Common.ISystemDashboardCommunication, Common.IPtzSessionInfoCommunication
    {
        /// <summary>
        /// Resolves the command service for the server that owns the device. A device whose server
        /// is not in _commandServices is routed to _masterCommandService, so a non-null device
        /// always yields a service when the master is set. Only a null device yields null.
        /// </summary>
        private Shared.ServerAPI.Interface.ICommandService GetCommandServiceFromDevice(Shared.ServerAPI.Device device)
        {
            if (device != null)
            {
                if (_commandServices.TryGetValue(device.ServerId, out var commandService))
                {
                    return commandService;
                }
                return _masterCommandService;
            }
            return null;
        }

        /// <summary>
        /// Unlike GetCommandServiceFromDevice there is no fallback to the master service here. An
        /// unknown server id returns null.
        /// </summary>
        private Shared.ServerAPI.Interface.ICommandService GetCommandServiceFromServerId(Guid serverId)
        {
            if (_commandServices.TryGetValue(serverId, out var commandService))
            {
                return commandService;
            }
            return null;
        }

        /// <summary>
        /// Raised before any permission or configuration check in the PTZ commands, so listeners
        /// also see commands that are later rejected or silently dropped.
        /// </summary>
        private void FirePtzOccurred()
        {
            _controllerManager?.ApplicationController?.FirePtzCommandOccurredEvent(new PtzOccurredEventArgs(false));
        }

        #region PTZ

        /// <summary>
        /// The Go to home position command does not accept any parameters
        /// </summary>
        /// <param name="deviceId">The device id of the camera.</param>
        /// <param name="resultCallbackEventHandler">Result callback.</param>
        /// <param name="handleCallbackException">If false, exception thrown by user callback handlers are not caught, this is default behavior for async calls.</param>
        public void AsyncPtzMoveHome(Guid deviceId, ResultCallbackEventHandler resultCallbackEventHandler,
            bool handleCallbackException = true)
        {
            // Recorded before the server call so the catch block can attribute a failure to the
            // right server. It stays Guid.Empty if the failure happens before routing.
            var serverId = Guid.Empty; // will be set when available
            try
            {
                FirePtzOccurred();
                // An unknown device id gives a null camera, and the command is then dropped
                // without any message to the user.
                var camera = _lookupServerConfiguration.GetCamera(deviceId);
                if (camera != null)
                {
                    // A disabled PTZ is reported before permissions are checked, so a user without
                    // rights on a non-PTZ camera sees "not supported".
                    if (!camera.PtzSettings.PtzEnabled)
                    {
                        PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration,
                                deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                        DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                        return;
                    }
                    // Manual control permission is required for movement commands. Session and
                    // patrol commands below check only PtzEnabled.
                    if (!camera.CameraAccess.PtzSecurity.ManualControl)
                    {
                        PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration,
                                deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotAllowed, FireDeviceSpecificError);
                        DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                        return;
                    }

                    var commandService = GetCommandServiceFromDevice(camera);
                    if (commandService != null)
                    {
                        serverId = commandService.ServerId;
                        // The ServerError information travels with the async state so a failure
                        // reported later by the server can be shown for this device.
                        commandService.AsyncPTZMoveHome(deviceId,
                            new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException,
                                new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                                    PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                    }
                }
            }
            catch (Exception exception)
            {
                // This handles only failures thrown synchronously while issuing the call.
                // Asynchronous server errors come back through the PTZErrorInformation in the
                // state.
                HandleCommandExceptionIfNessesary(exception, true, serverId,
                    new PTZErrorInformation(_lookupServerConfiguration, deviceId,PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
        }

        /// <summary>
        /// The relative move command accepts pan,tilt and zoom parameters, which will be relative to the current position of the PTZ. The parameters are all in the -1.0 to 1.0 range and are normalized floating point values.
        /// Positive values indicate that the PTZ should move right, up or zoom in. Negative values indicate that the PTZ should move left, down or zoom out.
        /// </summary>
        /// <param name="deviceId">Device Id of eg the camera.</param>
        /// <param name="ptzArgs">Parameters containing relative PTZ parameters.</param>
        /// <param name="resultCallbackEventHandler">Result callback.</param>
        /// <param name="handleCallbackException">If false, exception thrown by user callback handlers are not caught, this is default behavior for async calls.</param>
        public void AsyncPtzMoveRelative(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs, ResultCallbackEventHandler resultCallbackEventHandler = null, bool handleCallbackException = true)
        {
            var serverId = Guid.Empty; // will be set when available
            try
            {
                FirePtzOccurred();
                // InvariantCulture keeps '.' as the decimal separator in the trace regardless of
                // the user's locale, for example pan=0.25 rather than pan=0,25. Components the
                // args do not carry are logged as "?". ptzArgs must be non-null here, since it is
                // dereferenced before anything else.
                System.Diagnostics.Trace.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "SOAP-1: PtzMoveRelative, cameraId{0}, pan={1}, panSpeed={2}, tilt={3}, tiltspeed={4}, zoom={5}, zoomspeed={6}",
                    deviceId.ToString(),
                    ptzArgs.isPanAvailable ? ptzArgs.Pan.ToString(System.Globalization.CultureInfo.InvariantCulture) : "?",
                    ptzArgs.isPanSpeedAvailable ? ptzArgs.PanSpeed.ToString(System.Globalization.CultureInfo.InvariantCulture) : "?",
                    ptzArgs.isTiltAvailable ? ptzArgs.Tilt.ToString(System.Globalization.CultureInfo.InvariantCulture) : "?",
                    ptzArgs.isTiltSpeedAvailable ? ptzArgs.TiltSpeed.ToString(System.Globalization.CultureInfo.InvariantCulture) : "?",
                    ptzArgs.isZoomAvailable ? ptzArgs.Zoom.ToString(System.Globalization.CultureInfo.InvariantCulture) : "?",
                    ptzArgs.isZoomSpeedAvailable ? ptzArgs.ZoomSpeed.ToString(System.Globalization.CultureInfo.InvariantCulture) : "?"));
                
                var camera = _lookupServerConfiguration.GetCamera(deviceId);
                if (camera != null)
                {
                    if (!camera.PtzSettings.PtzEnabled)
                    {
                        PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration,
                                deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                        DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                        return;
                    }
                    if (!camera.CameraAccess.PtzSecurity.ManualControl)
                    {
                        PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration,
                                deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotAllowed, FireDeviceSpecificError);
                        DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                        return;
                    }

                    var commandService = GetCommandServiceFromDevice(camera);
                    if (commandService != null)
                    {
                        serverId = commandService.ServerId;
                        commandService.AsyncPTZMoveRelative(deviceId, ptzArgs,
                            new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException,
                                new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                                    PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                    }
                }
            }
            catch (Exception exception)
            {
                HandleCommandExceptionIfNessesary(exception, true, serverId,
                    new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                        PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
        }

        /// <summary>
        /// The Sendauxcommand command sends an auxiliary command from the client to the device driver.
        /// </summary>
        /// <param name="deviceId">Device Id of eg the camera.</param>
        /// <param name="ptzArgs">Parameters containing relative PTZ parameters.</param>
        /// <param name="command">The command to send.</param>
        /// <param name="resultCallbackEventHandler">Result callback.</param>
        /// <param name="handleCallbackException">If false, exception thrown by user callback handlers are not caught, this is default behavior for async calls.</param>
        public void AsyncPtzSendDriverCommand(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs, string command, ResultCallbackEventHandler resultCallbackEventHandler = null, bool handleCallbackException = true)
        {
            var serverId = Guid.Empty; // will be set when available
            try
            {
                FirePtzOccurred();

                // Driver commands are routed without a camera lookup, so no PtzEnabled or manual
                // control check is made for them.
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    serverId = commandService.ServerId;
                    commandService.AsyncPTZSendDriverCommand(deviceId, ptzArgs, command,
                        new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException,
                            new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                                PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                }
            }
            catch (Exception exception)
            {
                HandleCommandExceptionIfNessesary(exception, true, serverId,
                    new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                        PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
        }

        /// <summary>
        /// The SendDriverCommandWithResponse command sends an auxiliary command from the client to the device driver - the driver command will directly call to a given device driver
        /// and return a response as a string. One possible return value from the driver is a "not implemented" response
        /// </summary>
        /// <param name="deviceId">Device Id of eg the camera.</param>
        /// <param name="command">The command to send.</param>
        /// <param name="parameters">Optional - parameters with information related to the driver command.</param>
        /// <param name="responseAction">The action/method that will receive the response when the command has completed on the driver.</param>
        /// <param name="userState">User state to be available in the result callback</param>
        public void AsyncSendDriverCommandWithResponse(Guid deviceId, string command, string parameters, Action<string, object> responseAction, object userState)
        {
            var serverId = Guid.Empty; // will be set when available
            try
            {
                // No PtzOccurred event and no permission checks for this command.
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    // On a successful dispatch the service is responsible for calling
                    // responseAction, so the method returns here to avoid a second call.
                    commandService.AsyncSendDriverCommandWithResponse(deviceId, command, parameters, responseAction, userState);
                    return;
                }
            }
            catch (Exception exception)
            {
                // serverId is never assigned in this method, so the handler always receives
                // Guid.Empty here.
                HandleCommandExceptionIfNessesary(exception, true, serverId,
                    new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                        PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
            // Reached when no service was found or dispatch threw. The caller always gets exactly
            // one callback, with a null response, and userState is passed back unchanged.
            responseAction.Invoke(null, userState);
        }
        
        /// <summary>
        /// For joystick allow param.
        /// </summary>
        /// <param name="deviceId">The device id of the camera.</param>
        /// <param name="ptzArgs">PTZ arguments depending on the command (eg pan, tilt, zoom).</param>
        /// <param name="resultCallbackEventHandler">Result callback.</param>
        public void AsyncPtzMoveAbsolute(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // Joystick entry point: never forces a send, and callback exceptions are caught.
            AsyncPtzMoveAbsolute(deviceId, ptzArgs, false, resultCallbackEventHandler, true);
        }

        /// <summary>
        /// The absolute move command accepts pan,tilt and zoom parameters, which will be absolute to the current home position of the PTZ. The parameters are all in the -1.0 to 1.0 range and are normalized floating point values.
        /// Positive values indicate that the PTZ should move right, up or zoom in. Negative values indicate that the PTZ should move left, down or zoom out.
        /// </summary>
        /// <param name="deviceId">The device id of the camera.</param>
        /// <param name="ptzArgs">PTZ arguments depending on the command (eg pan, tilt, zoom).</param>
        /// <param name="forceSend">Enforced change of previous value even if the new is same.</param>
        /// <param name="resultCallbackEventHandler">Result callback.</param>
        /// <param name="handleCallbackException">If false, exception thrown by user callback handlers are not caught, this is default behavior for async calls.</param>
        public void AsyncPtzMoveAbsolute(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs, bool forceSend, ResultCallbackEventHandler resultCallbackEventHandler, bool handleCallbackException = true)
        {
            // This overload has no outer try/catch. An exception from the camera lookup or the
            // permission checks reaches the caller, while send failures inside the lock are
            // handled below.
            FirePtzOccurred();
                
            // An unknown camera ends the call silently: no error is shown and nothing is sent.
            var camera = _lookupServerConfiguration.GetCamera(deviceId);
            if (camera != null)
            {
                if (!camera.PtzSettings.PtzEnabled)
                {
                    PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration,  deviceId, 
                        PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                    DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                    return;
                }
                if (!camera.CameraAccess.PtzSecurity.ManualControl)
                {
                    PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                        PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotAllowed, FireDeviceSpecificError);
                    DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                    return;
                }

                // only for joystick PTZ
                lock (joystickPtzRessourceLock)
                {
                    // One cache per device id, created on first use and never removed in this
                    // code, so it lives as long as the controller.
                    PtzArgsCache cache = null;
                    if (!_ptzArgsMoveAbsoluteCache.TryGetValue(deviceId, out cache))
                    {
                        cache = new PtzArgsCache(true);
                        cache.DeviceId = deviceId;
                        _ptzArgsMoveAbsoluteCache[deviceId] = cache;
                    }

                    // cache ptzArgs and flag if new (dirty) in cache and send in Thread below if not already in progress (has to test IsMoveInProgress here or the cache will flash backwards, for example zoom 0 and 1 is updated twice which will result in loss of in between "click")
                    cache.UpdatePtzArgs(ptzArgs);
                    // forceSend marks the args dirty even when UpdatePtzArgs saw no change, so an
                    // identical position is still sent.
                    if (forceSend)
                    {
                        cache.SetDirtyFlag();
                    }

                    // A clean cache or a move already in progress means nothing is sent now. The
                    // newest args stay in the cache rather than being queued, so intermediate
                    // joystick positions are dropped, not replayed.
                    if (cache.PTZArgsDirty && cache.IsMoveInProgress == false)
                    {
                        var serverId = Guid.Empty; // will be set when available
                        try
                        {
                            // Routing uses the cached device id, which always equals deviceId
                            // because the cache is keyed by it.
                            var commandService = GetCommandServiceFromDeviceId(cache.DeviceId);
                            if (commandService != null)
                            {
                                serverId = commandService.ServerId;
                                // The cache is passed as state so the result handler can clear
                                // IsMoveInProgress and send any args that became dirty meanwhile.
                                // The pre-incremented index tags each move so results can be
                                // ordered. The first command uses index 1 when the field starts at
                                // 0.
                                commandService.AsyncPTZMoveAbsolute(cache.DeviceId, cache.PtzArgs,
                                    new AsyncObjectState(resultCallbackEventHandler, cache, null, handleCallbackException,
                                        new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError),
                                        ++_lastPtzMoveCommandIndex, cache.DeviceId));

                                // These two flags change only after the send call returned without
                                // throwing. If it throws, or no service is found, the args stay
                                // dirty and not in progress, and the next call retries them.
                                cache.ClearDirtyFlag();
                                cache.IsMoveInProgress = true;
                            }
                        }
                        catch (Exception exception)
                        {
                            HandleCommandExceptionIfNessesary(exception, true, serverId,
                                new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The reserve command reserves a PTZ session on server for specific device id (if no error occured).
        /// It is secured with password so incoming calls using the session id must have the password available.
        /// </summary>
        /// <param name="deviceId">The device id of the camera - the owner of the PTZ session in question.</param>
        /// <param name="resultCallbackEventHandler">Result callback.</param>
        public void AsyncPtzReserveSession(Guid deviceId, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            var serverId = Guid.Empty; // will be set when available
            try
            {
                // Session reservation does not raise PtzOccurred and needs only PtzEnabled, not
                // manual control permission.
                var camera = _lookupServerConfiguration.GetCamera(deviceId);
                if (camera != null)
                {
                    if (!camera.PtzSettings.PtzEnabled)
                    {
                        PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration,
                                deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                        DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                        return;
                    }

                    var commandService = GetCommandServiceFromDevice(camera);
                    if (commandService != null)
                    {
                        serverId = commandService.ServerId;
                        // Callback exceptions are always caught for session and patrol commands.
                        // The caller cannot override this.
                        commandService.AsyncPTZReserveSession(deviceId,
                            new AsyncObjectState(resultCallbackEventHandler, null, null, true,
                                new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                                    PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                    }
                }
            }
            catch (Exception exception)
            {
                HandleCommandExceptionIfNessesary(exception, true, serverId,
                    new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                        PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
        }

        /// <summary>
        /// The pause command pause a active PTZ session/patrolling on server for specific device id (if no error occured).
        /// </summary>
        /// <param name="deviceId">The device id of the camera - the owner of the PTZ session in question.</param>
        /// <param name="resultCallbackEventHandler">Result callback.</param>
        public void AsyncPtzPausePatrollingSession(Guid deviceId, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            var serverId = Guid.Empty; // will be set when available
            try
            {
                // Same gating as reservation: only PtzEnabled is checked, and an unknown camera is
                // ignored silently.
                var camera = _lookupServerConfiguration.GetCamera(deviceId);
                if (camera != null)
                {
                    if (!camera.PtzSettings.PtzEnabled)
                    {
                        PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration,
                                deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                        DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                        return;
                    }

                    var commandService = GetCommandServiceFromDevice(camera);
                    if (commandService != null)
                    {
                        serverId = commandService.ServerId;
                        commandService.AsyncPTZPausePatrollingSession(deviceId,
                            new AsyncObjectState(resultCallbackEventHandler, null, null, true,
                                new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                                    PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                    }
                }
            }
            catch (Exception exception)
            {
                HandleCommandExceptionIfNessesary(exception, true, serverId,
                    new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                        PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
        }

        /// <summary>
        /// The release command releases a PTZ session/patrolling on server for specific device id (if no error occured).
        /// </summary>
        /// <param name="deviceId">The device id of the camera - the owner of the PTZ session in question.</param>
        /// <param name="resultCallbackEventHandler">Result callback.</param>
        public void AsyncPtzReleaseSession(Guid deviceId, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            var serverId = Guid.Empty; // will be set when available
            try
            {
                var camera = _lookupServerConfiguration.GetCamera(deviceId);
                if (camera != null)
                {
                    if (!camera.PtzSettings.PtzEnabled)
                    {
                        PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration,
                                deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                        DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                        return;
                    }

                    var commandService = GetCommandServiceFromDevice(camera);
                    if (commandService != null)
                    {
                        serverId = commandService.ServerId;
                        commandService.AsyncPTZReleaseSession(deviceId,
                            new AsyncObjectState(resultCallbackEventHandler, null, null, true,
                                new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                                    PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                    }
                }
            }
            catch (Exception exception)
            {
                HandleCommandExceptionIfNessesary(exception, true, serverId,
                    new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                        PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
        }

        /// <summary>
        /// The Start Patrolling Profile command - SessionId from reserving a patrolling session and a valid PatrollingProfileId from client side PTZ patrolling list.
        /// </summary>
        /// <param name="deviceId">The device id of the camera.</param>
        /// <param name="patrollingProfileId">The GUID of the patrolling profile to start up.</param>
        /// <param name="resultCallbackEventHandler">Result callback.</param>
        public void AsyncStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            var serverId = Guid.Empty; // will be set when available
            try
            {
                // patrollingProfileId is passed through unvalidated. Whether it is known is
                // decided by the server.
                var camera = _lookupServerConfiguration.GetCamera(deviceId);
                if (camera != null)
                {
                    if (!camera.PtzSettings.PtzEnabled)
                    {
                        PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration,
                                deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                        DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                        return;
                    }

                    var commandService = GetCommandServiceFromDevice(camera);
                    if (commandService != null)
                    {
                        serverId = commandService.ServerId;
                        commandService.AsyncPTZStartPatrollingProfile(deviceId, patrollingProfileId,
                            new AsyncObjectState(resultCallbackEventHandler, null, null, true,
                                new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                                    PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                    }
                }
            }
            catch (Exception exception)
            {
                HandleCommandExceptionIfNessesary(exception, true, serverId,
                    new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                        PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
        }
        
        /// <summary>
        /// The Stop Patrolling Profile command - SessionId from reserving a patrolling session and a valid PatrollingProfileId from client side freezone patrolling list.
        /// </summary>
        /// <param name="deviceId">The device id of the camera.</param>
        /// <param name="patrollingProfileId">The GUID of the patrolling profile to stop.</param>
        /// <param name="resultCallbackEventHandler">Result callback.</param>
        public void AsyncStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            var serverId = Guid.Empty; // will be set when available
            try
            {
                // Same gating as starting a profile. patrollingProfileId is passed through as
                // given.
                var camera = _lookupServerConfiguration.GetCamera(deviceId);
                if (camera != null)
                {
                    if (!camera.PtzSettings.PtzEnabled)
                    {
                        PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration,
                                deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                        DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                        return;
                    }

                    var commandService = GetCommandServiceFromDevice(camera);
                    if (commandService != null)
                    {
                        serverId = commandService.ServerId;
                        commandService.AsyncPTZStopManualPatrollingProfile(deviceId, patrollingProfileId,
                            new AsyncObjectState(resultCallbackEventHandler, null, null, true,
                                new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                                    PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                    }
                }
            }
            catch (Exception exception)
            {
                HandleCommandExceptionIfNessesary(exception, true, serverId,
                    new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                        PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
        }

        /// <summary>
        /// Returns information about PTZ commands available on server for this device and about an exclusive recording server PTZ session if currently existing on server
        /// The function async callbacks to caller directly on getting the result, no GUI methods allowed inside callback function.
        /// </summary>
        /// <param name="deviceId">The device id of the camera - owner of the possible exclusive session.</param>
        /// <returns></returns>
        public System.Threading.Tasks.Task<VideoOS.Shared.ServerAPI.Interface.IPtzSessionInfo> AsyncPTZGetSessionInfo(Guid deviceId)
        {
            var serverId = Guid.Empty; // will be set when available
            // No try/catch and no user message here. The caller learns the outcome only from the
            // returned task.
            var camera = _lookupServerConfiguration.GetCamera(deviceId);
            if (camera != null && camera.PtzSettings.PtzEnabled)
            {
                var commandService = GetCommandServiceFromDevice(camera);
                if (commandService != null)
                {
                    serverId = commandService.ServerId;
                    return CommonSingleServerApiCaller<VideoOS.Shared.ServerAPI.Interface.IPtzSessionInfo>(serverId,
                        (cs, aos) =>
                        {
                            cs.AsyncPTZGetSessionInfo(deviceId, aos);
                        });
                }
            }
            // For an unknown or non-PTZ camera the call is still issued with Guid.Empty as the
            // server id, so the caller always gets a task back rather than null.
            return CommonSingleServerApiCaller<VideoOS.Shared.ServerAPI.Interface.IPtzSessionInfo>(Guid.Empty,
                (cs, aos) =>
                {
                    cs.AsyncPTZGetSessionInfo(deviceId, aos);
                });
        }

        /// <summary>
        /// PTZ Get SessionInfo to get the info about a possible active exclusive PTZ session on a device.
        /// </summary>
        /// <param name="deviceId">The device id of the camera - owner of the possible exclusive session.</param>
        /// <returns></returns>
        public Shared.ServerAPI.Interface.IPtzSessionInfo PTZGetSessionInfo(Guid deviceId)
        {
            var serverId = Guid.Empty; // will be set when available
            // Synchronous variant: returns null for an unknown or non-PTZ camera without showing
            // an error. Exceptions from the service propagate to the caller.
            var camera = _lookupServerConfiguration.GetCamera(deviceId);
            if (camera != null && camera.PtzSettings.PtzEnabled)
            {
                var commandService = GetCommandServiceFromDevice(camera);
                if (commandService != null)
                {
                    serverId = commandService.ServerId;
                    return commandService.PTZGetSessionInfo(deviceId);
                }
            }
            return null;
        }
        
        /// <summary>
        /// The Get absolute position command can be used to get the current absolute position (pan, tilt and zoom) for a PTZ camera
        /// </summary>
        /// <param name="deviceId">The device id of the camera.</param>
        /// <returns></returns>
        public VideoOS.RemoteClient.Common.Drivers.IPTZArgs PTZGetAbsolutePosition(Guid deviceId)
        {
            var serverId = Guid.Empty; // will be set when available
            try
            {
                // Returns null in three cases: unknown camera, disabled PTZ (which also shows a
                // message), and a failed call (handled below). Callers must treat null as
                // "position unknown".
                var camera = _lookupServerConfiguration.GetCamera(deviceId);
                if (camera != null)
                {
                    if (!camera.PtzSettings.PtzEnabled)
                    {
                        PTZErrorInformation errorInformation = new PTZErrorInformation(_lookupServerConfiguration,
                                deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                        DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
                        return null;
                    }

                    var commandService = GetCommandServiceFromDevice(camera);
                    if (commandService != null)
                    {
                        serverId = commandService.ServerId;
                        var result = commandService.PTZGetAbsolutePosition(deviceId);
                        return result;
                    }
                }
            }
            catch (Exception exception)
            {
                HandleCommandExceptionIfNessesary(exception, true, serverId,
                    new PTZErrorInformation(_lookupServerConfiguration, deviceId,
                        PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
            return null;
        }

        /// <summary>
        /// The move start command accepts pan,tilt and zoom parameters, which will be absolute to the current home position of the PTZ. The parameters are all in the -1.0 to 1.0 range and are normalized floating point values.
        /// Positive values indicate that the PTZ should move right, up or zoom in. Negative values indicate that the PTZ should move left, down or zoom out.
        /// </summary>
        /// <param name="deviceId">The device id of the camera.</param>
        /// <param name="ptzArgs">PTZ arguments depending on the command (eg pan, tilt, zoom).</param>
        /// <param name="resultCallbackEventHandler">Result callback.</param>
        public void AsyncPtzMoveStart(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs, ResultCallbackEventHandler resultCallbackEventHandler = null)
        {
            // Convenience overload with the defaults fixed: forceSend false and callback
            // exceptions caught.
            AsyncPtzMoveStart(deviceId, ptzArgs, false, resultCallbackEventHandler, true, false);
        }

        #endregion
    }
}
