/*
 * Forwards PTZ, sequence, output and user-defined event requests to the command service that the
 * configuration lookup returns for the target device. Most methods look the device up first and do
 * nothing when it is unknown. When the device lacks the capability or the user lacks the right,
 * they show an error message instead. Otherwise they send the request with an AsyncObjectState
 * that carries the caller's callback and an error-information object for a failed reply.
 * Continuous PTZ moves share one argument cache and one lock: starts are merged and throttled, a
 * change of device first stops the previous one, and a stop clears the cache. The synchronous
 * sequence query can retry once after a 503 with Retry-After, and otherwise returns an empty
 * array.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.BusinessData;
using VideoOS.Shared.ServerAPI.Interface;
using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
using IPTZArgs = VideoOS.RemoteClient.Common.Drivers.IPTZArgs;

namespace VideoOS.RemoteClient.Application.Controllers
{
    public partial class ServerCommandController :
        IServerCommandControllerInterface,
        IEdgeRetrievalServerCommunication,
        IViewServerCommunication,
        ISystemDashboardCommunication,
        IPtzSessionInfoCommunication
    {
        /// <summary>
        /// Starts or updates a continuous PTZ move, for example from a joystick or touch drag.
        /// Arguments are merged into _ptzArgsCacheMoveStart and sent only when they changed. A new
        /// command is not sent while the previous one is still flagged as in progress, unless the
        /// pending timeout has passed. When ensureSelectedViewItem is set, nothing is sent unless
        /// the selected view item shows this camera.
        /// </summary>
        public void AsyncPtzMoveStart(Guid deviceId, IPTZArgs ptzArgs, bool forceSend, ResultCallbackEventHandler resultCallbackEventHandler, bool handleCallbackException = true, bool ensureSelectedViewItem = false)
        {
            // This fires before any check, so listeners are told of PTZ activity even when the
            // camera is unknown or the request is then refused.
            FirePtzOccurred();

            // An unknown camera ends the call without sending anything, including any stop to a
            // previously cached device.
            Camera camera = _lookupServerConfiguration.GetCamera(deviceId);
            if (camera != null)
            {
                // Both capability checks return before the lock is taken, so a refused request
                // leaves the cached device, arguments and flags as they were.
                if (!camera.PtzSettings.PtzEnabled)
                {
                    PTZErrorInformation ptzErrorInformation = new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                    DisplayErrorMessage(ptzErrorInformation.FailureText, ptzErrorInformation.MessageId);
                    return;
                }
                if (!camera.CameraAccess.PtzSecurity.ManualControl)
                {
                    PTZErrorInformation ptzErrorInformation = new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotAllowed, FireDeviceSpecificError);
                    DisplayErrorMessage(ptzErrorInformation.FailureText, ptzErrorInformation.MessageId);
                    return;
                }

                // The lock serializes this method with AsyncPtzMoveStop, so the cache,
                // _lastPtzCommand and _lastPtzMoveCommandIndex are read and written consistently
                // across threads.
                lock (joystickPtzRessourceLock)
                {
                    // If deviceId is changing, issue a PTZ Stop to the old device
                    // a common problem on touch displays, since PTZ Move is not stopped when moving between different devices
                    if (_ptzArgsCacheMoveStart.DeviceId != deviceId)
                    {
                        // Guid.Empty means no earlier device is recorded, so there is nothing to
                        // stop.
                        if (_ptzArgsCacheMoveStart.DeviceId != Guid.Empty)
                        {
                            // Monitor locks are re-entrant, so this nested call can take
                            // joystickPtzRessourceLock again on the same thread. The stop is still
                            // subject to the old camera's own checks and may show an error instead
                            // of stopping.
                            AsyncPtzMoveStop(_ptzArgsCacheMoveStart.DeviceId, null);
                        }

                        // The cache is reset after the stop so no arguments of the old device
                        // carry over to the new one.
                        _ptzArgsCacheMoveStart.ClearCache();
                        _ptzArgsCacheMoveStart.DeviceId = deviceId;
                    }

                    // This check runs after the device switch. A call rejected here has therefore
                    // already stopped the old device and reset the cache for the new id.
                    if (ensureSelectedViewItem)
                    {
                        Data.ContentTypes.CameraContentType.CameraViewItem cameraViewItem = _controllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem as Data.ContentTypes.CameraContentType.CameraViewItem;
                        if (cameraViewItem == null || cameraViewItem.CameraId != deviceId)
                        {
                            if (Logger.IsEnabled(LogLevel.Debug))
                            {
                                Logger.LogDebug("EnsureSelectedViewItem: NOT CORRECT device Id, cameraViewItem.CameraId: {CameraId}  deviceId: {DeviceId}", cameraViewItem?.CameraId ?? Guid.Empty, deviceId);
                            }
                            return;
                        }
                    }

                    // The new arguments are merged into the cache. PTZArgsDirty then decides below
                    // whether anything needs sending.
                    _ptzArgsCacheMoveStart.UpdatePtzArgs(ptzArgs);
                    if (forceSend)
                    {
                        // The dirty flag is set here so identical arguments are still re-sent, for
                        // example to refresh a move the server may have ended.
                        _ptzArgsCacheMoveStart.SetDirtyFlag();
                    }

                    // For example, with a 500 ms pending timeout, a call 200 ms after the last
                    // send gives false, and a call 600 ms after gives true.
                    var timeSinceLastCmd = DateTime.UtcNow - _lastPtzCommand > TimeSpan.FromMilliseconds(_pendingPtzTimeoutMilliSec);
                    // The | operator binds tighter than &&, so this reads Dirty && (!InProgress |
                    // timedOut). If a move started 200 ms ago is still in progress with a 500 ms
                    // timeout, the new arguments stay cached and dirty until a later call.
                    if (_ptzArgsCacheMoveStart.PTZArgsDirty && !_ptzArgsCacheMoveStart.IsMoveInProgress | timeSinceLastCmd)
                    {
                        Guid serverId = Guid.Empty;
                        try
                        {
                            // Reaching this point with a move in progress means the timeout
                            // overrode the pending command, which is worth logging.
                            if (_ptzArgsCacheMoveStart.IsMoveInProgress)
                            {
                                Logger.LogDebug("ServerComandController::AsyncPtzMoveStart - Pending PTZ is old (ms):{TotalMilliseconds}, DeviceId:{DeviceId}", (DateTime.UtcNow - _lastPtzCommand).TotalMilliseconds, _ptzArgsCacheMoveStart.DeviceId);
                            }

                            // The cached device id equals deviceId at this point, because a
                            // different device was switched in above.
                            ICommandService commandService = GetCommandServiceFromDeviceId(_ptzArgsCacheMoveStart.DeviceId);
                            if (commandService != null)
                            {
                                serverId = commandService.ServerId;
                                // The cache object travels in the async state together with a
                                // command index that is incremented once per sent move. The reply
                                // handler can then relate the answer to this particular send.
                                commandService.AsyncPTZMoveStart(_ptzArgsCacheMoveStart.DeviceId, _ptzArgsCacheMoveStart.PtzArgs,
                                    new AsyncObjectState(resultCallbackEventHandler, _ptzArgsCacheMoveStart, null,
                                        handleCallbackException, new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError), ++_lastPtzMoveCommandIndex, _ptzArgsCacheMoveStart.DeviceId));

                                // The timestamp and flags are updated only after the send call
                                // returns. With no command service, or when the send throws, the
                                // arguments stay dirty and are retried on the next call.
                                _lastPtzCommand = DateTime.UtcNow;
                                _ptzArgsCacheMoveStart.ClearDirtyFlag();
                                _ptzArgsCacheMoveStart.IsMoveInProgress = true;
                            }
                        }
                        catch (Exception e)
                        {
                            // The server id is still Guid.Empty when the command service lookup
                            // itself failed.
                            HandleCommandExceptionIfNessesary(e, true, serverId, new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops a continuous PTZ move after the same capability and ManualControl checks as the
        /// start. Unlike the start, it does not fire the PTZ-occurred notification.
        /// </summary>
        public void AsyncPtzMoveStop(Guid deviceId, ResultCallbackEventHandler resultCallbackEventHandler = null, bool handleCallbackException = true)
        {
            Camera camera = _lookupServerConfiguration.GetCamera(deviceId);
            if (camera != null)
            {
                if (!camera.PtzSettings.PtzEnabled)
                {
                    PTZErrorInformation ptzErrorInformation = new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                    DisplayErrorMessage(ptzErrorInformation.FailureText, ptzErrorInformation.MessageId);
                    return;
                }
                if (!camera.CameraAccess.PtzSecurity.ManualControl)
                {
                    PTZErrorInformation ptzErrorInformation = new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotAllowed, FireDeviceSpecificError);
                    DisplayErrorMessage(ptzErrorInformation.FailureText, ptzErrorInformation.MessageId);
                    return;
                }

                // This is the same lock as AsyncPtzMoveStart uses, so clearing the cache cannot
                // interleave with a start that is mid-update.
                lock (joystickPtzRessourceLock)
                {
                    Guid serverId = Guid.Empty;
                    try
                    {
                        // The command service is resolved from the Camera object, while the start
                        // resolves it from the cached device id.
                        ICommandService commandService = GetCommandServiceFromDevice(camera);
                        if (commandService != null)
                        {
                            serverId = commandService.ServerId;

                            // The cache is cleared before the stop is sent. If the send then
                            // throws, the cache is already empty and the next start is sent as
                            // fresh. With no command service, the cache is left untouched.
                            _ptzArgsCacheMoveStart.ClearCache();
                            commandService.AsyncPTZMoveStop(deviceId,
                                new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException, new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                        }
                    }
                    catch (Exception e)
                    {
                        HandleCommandExceptionIfNessesary(e, true, serverId, new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
                    }
                }
            }
        }

        /// <summary>
        /// PTZ relative center-position.
        /// </summary>
        public void AsyncPtzCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom, ResultCallbackEventHandler resultCallbackEventHandler = null, bool handleCallbackException = true)
        {
            // The try block covers the lookup and checks as well, so any exception before the
            // service is known is reported with an empty server id.
            Guid serverId = Guid.Empty;
            try
            {
                FirePtzOccurred();

                Camera camera = _lookupServerConfiguration.GetCamera(deviceId);
                // An unknown camera is a silent no-op. The checks use if/else instead of early
                // returns, so no more than one error message or one send occurs.
                if (camera != null)
                {
                    if (!camera.PtzSettings.PtzEnabled)
                    {
                        PTZErrorInformation ptzErrorInformation = new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                        DisplayErrorMessage(ptzErrorInformation.FailureText, ptzErrorInformation.MessageId);
                    }
                    else if (!camera.CameraAccess.PtzSecurity.ManualControl)
                    {
                        PTZErrorInformation ptzErrorInformation = new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotAllowed, FireDeviceSpecificError);
                        DisplayErrorMessage(ptzErrorInformation.FailureText, ptzErrorInformation.MessageId);
                    }
                    else
                    {
                        // Centering is not coordinated with the continuous-move cache or lock, so
                        // it does not clear cached move arguments.
                        ICommandService commandService = GetCommandServiceFromDevice(camera);
                        if (commandService != null)
                        {
                            serverId = commandService.ServerId;
                            commandService.AsyncPTZCenter(deviceId, refWidth, refHeight, centerX, centerY, zoom,
                                new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException, new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, serverId, new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
        }
        
        /// <summary>
        /// PTZ relative rectangle
        /// </summary>
        public void AsyncPtzRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double right, double bottom, ResultCallbackEventHandler resultCallbackEventHandler = null, bool handleCallbackException = true)
        {
            Guid serverId = Guid.Empty;
            try
            {
                // This follows the same sequence as AsyncPtzCenter: notify, then capability check,
                // then the ManualControl right, then send to the device's command service.
                FirePtzOccurred();

                Camera camera = _lookupServerConfiguration.GetCamera(deviceId);
                if (camera != null)
                {
                    if (!camera.PtzSettings.PtzEnabled)
                    {
                        PTZErrorInformation ptzErrorInformation = new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                        DisplayErrorMessage(ptzErrorInformation.FailureText, ptzErrorInformation.MessageId);
                    }
                    else if (!camera.CameraAccess.PtzSecurity.ManualControl)
                    {
                        PTZErrorInformation ptzErrorInformation = new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotAllowed, FireDeviceSpecificError);
                        DisplayErrorMessage(ptzErrorInformation.FailureText, ptzErrorInformation.MessageId);
                    }
                    else
                    {
                        ICommandService commandService = GetCommandServiceFromDevice(camera);
                        if (commandService != null)
                        {
                            serverId = commandService.ServerId;
                            commandService.AsyncPTZRectangle(deviceId, refWidth, refHeight, left, top, bottom, right,
                                new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException, new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, serverId, new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
        }

        /// <summary>
        /// PTZ move to PTZ preset
        /// </summary>
        public void AsyncPtzPresetMoveTo(Guid deviceId, string presetName, ResultCallbackEventHandler resultCallbackEventHandler = null, bool handleCallbackException = true)
        {
            Guid serverId = Guid.Empty;
            try
            {
                FirePtzOccurred();

                Camera camera = _lookupServerConfiguration.GetCamera(deviceId);
                if (camera != null)
                {
                    if (!camera.PtzSettings.PtzEnabled)
                    {
                        PTZErrorInformation ptzErrorInformation = new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotSupported, FireDeviceSpecificError);
                        DisplayErrorMessage(ptzErrorInformation.FailureText, ptzErrorInformation.MessageId);
                    }
                    else if (!camera.CameraAccess.PtzSecurity.PresetControl)
                    {
                        PTZErrorInformation ptzErrorInformation = new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.NotAllowed, FireDeviceSpecificError);
                        DisplayErrorMessage(ptzErrorInformation.FailureText, ptzErrorInformation.MessageId);
                    }
                    else
                    {
                        ICommandService commandService = GetCommandServiceFromDevice(camera);
                        if (commandService != null)
                        {
                            serverId = commandService.ServerId;
                            // The preset name is passed as given. This method neither validates it
                            // nor checks that it exists in the configuration.
                            commandService.AsyncPresetMoveTo(deviceId, presetName,
                                new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException, new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError)));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, serverId, new PTZErrorInformation(_lookupServerConfiguration, deviceId, PTZErrorInformation.PTZErrorInformationErrorTypeEnum.ServerError, FireDeviceSpecificError));
            }
        }

        /// <summary>
        /// Get the Sequences for a device of a specific sequence type around a specified center time.
        /// </summary>
        public void AsyncSequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime,
            TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // This convenience overload passes a null asyncState to the full overload.
            AsyncSequencesGetAroundWithSpan(deviceId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, resultCallbackEventHandler, null);
        }

        public void AsyncSequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime,
            TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            Guid serverId = Guid.Empty;
            try
            {
                Device device = _lookupServerConfiguration.GetDevice(deviceId);
                if (device != null)
                {
                    // Devices that do not allow sequence queries get a DeviceNotAllowed message,
                    // and no request is sent.
                    if (!device.IsGetSequencesAllowed)
                    {
                        SequenceErrorInformation sequenceErrorInformation = new SequenceErrorInformation(_lookupServerConfiguration, deviceId, SequenceErrorInformation.SequenceErrorInformationErrorTypeEnum.DeviceNotAllowed);
                        DisplayErrorMessage(sequenceErrorInformation.FailureText, sequenceErrorInformation.MessageId);
                    }
                    else
                    {
                        ICommandService commandService = GetCommandServiceFromDevice(device);
                        if (commandService != null)
                        {
                            serverId = commandService.ServerId;
                            // Callback exceptions are always handled here (true), unlike the PTZ
                            // and output methods where the caller chooses.
                            commandService.AsyncSequencesGetAroundWithSpan(deviceId, new AsyncObjectState(resultCallbackEventHandler, null, asyncState, true, new SequenceErrorInformation(_lookupServerConfiguration, deviceId, SequenceErrorInformation.SequenceErrorInformationErrorTypeEnum.ServerError)), sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, serverId, new SequenceErrorInformation(_lookupServerConfiguration, deviceId, SequenceErrorInformation.SequenceErrorInformationErrorTypeEnum.ServerError));
            }
        }

        /// <summary>
        /// Blocking sequence query. It returns the server's entries, or an empty array when the
        /// device is unknown, the query is not allowed, no command service exists, or an exception
        /// was passed to the handler and the handler returned.
        /// </summary>
        public ISequenceEntry[] SequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime,
            TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, bool handleExceptions, CancellationToken cancellationToken)
        {
            Guid serverId = Guid.Empty;
            try
            {
                Device device = _lookupServerConfiguration.GetDevice(deviceId);
                if (device != null)
                {
                    if (!device.IsGetSequencesAllowed)
                    {
                        SequenceErrorInformation sequenceErrorInformation = new SequenceErrorInformation(_lookupServerConfiguration, deviceId, SequenceErrorInformation.SequenceErrorInformationErrorTypeEnum.DeviceNotAllowed);
                        DisplayErrorMessage(sequenceErrorInformation.FailureText, sequenceErrorInformation.MessageId);
                    }
                    else
                    {
                        ICommandService commandService = GetCommandServiceFromDevice(device);

                        if (commandService != null)
                        {
                            serverId = commandService.ServerId;
                            bool canceled = false;
                            // The loop runs again only while canceled is true. That flag is set
                            // only after a Retry-After wait timed out, so at most one retry
                            // follows the first attempt.
                            do
                            {
                                try
                                {
                                    return commandService.SequencesGetAroundWithSpan(deviceId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
                                }
                                catch (VideoOS.Common.CommandApi.CommandAPIInternalUnreachableServerException ex)
                                {
                                    // A second unreachable-server failure, after the one retry, is
                                    // rethrown to the outer handler.
                                    if (canceled)
                                    {
                                        throw;
                                    }

                                    // Without a usable Retry-After value, retryAfter stays zero
                                    // and the exception is rethrown below.
                                    TimeSpan retryAfter = TimeSpan.Zero;
                                    WebException innerWebEx = ex.InnerException as WebException;
                                    if (innerWebEx != null)
                                    {
                                        HttpWebResponse webResponse = innerWebEx.Response as HttpWebResponse;
                                        // Only a 503 response whose Retry-After header parses as
                                        // whole seconds is honoured. A header in HTTP-date form
                                        // fails int.TryParse and leads to a rethrow.
                                        if (webResponse != null &&
                                            webResponse.StatusCode == HttpStatusCode.ServiceUnavailable &&
                                            webResponse.SupportsHeaders &&
                                            int.TryParse(webResponse.Headers[HttpResponseHeader.RetryAfter], out var retryAfterSec))
                                        {
                                            // The wait is capped: Retry-After 45 gives a 30 s
                                            // wait, and 10 gives 10 s. A negative value gives a
                                            // negative span, which fails the check below.
                                            const int maxWaitTimeSec = 30;
                                            retryAfter = TimeSpan.FromSeconds(retryAfterSec < maxWaitTimeSec ? retryAfterSec : maxWaitTimeSec);
                                        }
                                    }

                                    if (retryAfter > TimeSpan.Zero)
                                    {
                                        var waits = new[] { cancellationToken.WaitHandle };
                                        // WaitAny returns 0 if the token is cancelled during the
                                        // wait, and WaitTimeout if the full delay elapses.
                                        int waitResult = WaitHandle.WaitAny(waits, retryAfter, false);
                                        if (waitResult == WaitHandle.WaitTimeout) // waited without cancellation, try once more
                                        {
                                            canceled = true;
                                        }
                                    }

                                    // Reached with the flag still false when the wait was cut
                                    // short by cancellation or no delay applied. The exception
                                    // then goes to the outer catch.
                                    if (!canceled)
                                    {
                                        throw;
                                    }
                                }
                            } while (canceled);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // handleExceptions is passed through, so the caller decides whether the handler
                // reports the failure.
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new SequenceErrorInformation(_lookupServerConfiguration, deviceId, SequenceErrorInformation.SequenceErrorInformationErrorTypeEnum.ServerError));
            }

            // This is also reached after a handled exception, so callers cannot tell "no
            // sequences" from a failed query by the result alone.
            return new SequenceEntry[0];
        }

        // User defined Output related

        /// <summary>
        ///Triggers an output (activate, wait, deactivate).
        /// </summary>
        public void AsyncOutputTrigger(Guid outputDeviceId, ResultCallbackEventHandler resultCallbackEventHandler = null, bool handleCallbackException = true)
        {
            // The three output methods share this pattern: look up the output, require the
            // Activate right, send through the device's command service, and report send
            // exceptions as ServerError.
            Guid serverId = Guid.Empty;
            try
            {
                // An unknown output is a silent no-op.
                Output output = _lookupServerConfiguration.GetOutput(outputDeviceId);
                if (output != null)
                {
                    if (!output.OutputAccess.Activate)
                    {
                        OutputErrorInformation outputErrorInformation = new OutputErrorInformation(_lookupServerConfiguration, outputDeviceId, OutputErrorInformation.OutputErrorInformationErrorTypeEnum.NotAllowed);
                        DisplayErrorMessage(outputErrorInformation.FailureText, outputErrorInformation.MessageId);
                    }
                    else
                    {
                        ICommandService commandService = GetCommandServiceFromDevice(output);
                        if (commandService != null)
                        {
                            serverId = commandService.ServerId;
                            // A default TimeSpan is zero, so the trigger request is sent with a
                            // zero duration.
                            TimeSpan duration = new TimeSpan();
                            commandService.AsyncOutputTrigger(outputDeviceId, duration, new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException, new OutputErrorInformation(_lookupServerConfiguration, outputDeviceId, OutputErrorInformation.OutputErrorInformationErrorTypeEnum.ServerError)));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, serverId, new OutputErrorInformation(_lookupServerConfiguration, outputDeviceId, OutputErrorInformation.OutputErrorInformationErrorTypeEnum.ServerError));
            }
        }

        /// <summary>
        ///Activates an output. Output stays active until Deactivated.
        /// </summary>
        public void AsyncOutputActivate(Guid outputDeviceId, ResultCallbackEventHandler resultCallbackEventHandler = null, bool handleCallbackException = true)
        {
            Guid serverId = Guid.Empty;
            try
            {
                Output output = _lookupServerConfiguration.GetOutput(outputDeviceId);
                if (output != null)
                {
                    // Activation requires the output's Activate right, and the output stays active
                    // until AsyncOutputDeactivate is called.
                    if (!output.OutputAccess.Activate)
                    {
                        OutputErrorInformation outputErrorInformation = new OutputErrorInformation(_lookupServerConfiguration, outputDeviceId, OutputErrorInformation.OutputErrorInformationErrorTypeEnum.NotAllowed);
                        DisplayErrorMessage(outputErrorInformation.FailureText, outputErrorInformation.MessageId);
                    }
                    else
                    {
                        ICommandService commandService = GetCommandServiceFromDevice(output);
                        if (commandService != null)
                        {
                            serverId = commandService.ServerId;
                            commandService.AsyncOutputActivate(outputDeviceId, new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException, new OutputErrorInformation(_lookupServerConfiguration, outputDeviceId, OutputErrorInformation.OutputErrorInformationErrorTypeEnum.ServerError)));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, serverId, new OutputErrorInformation(_lookupServerConfiguration, outputDeviceId, OutputErrorInformation.OutputErrorInformationErrorTypeEnum.ServerError));
            }
        }

        /// <summary>
        /// Deactivates an output.
        /// </summary>
        public void AsyncOutputDeactivate(Guid outputDeviceId, ResultCallbackEventHandler resultCallbackEventHandler = null, bool handleCallbackException = true)
        {
            Guid serverId = Guid.Empty;
            try
            {
                Output output = _lookupServerConfiguration.GetOutput(outputDeviceId);
                if (output != null)
                {
                    // Deactivation is gated by the same Activate right. A user who can switch an
                    // output on can therefore also switch it off.
                    if (!output.OutputAccess.Activate)
                    {
                        OutputErrorInformation outputErrorInformation = new OutputErrorInformation(_lookupServerConfiguration, outputDeviceId, OutputErrorInformation.OutputErrorInformationErrorTypeEnum.NotAllowed);
                        DisplayErrorMessage(outputErrorInformation.FailureText, outputErrorInformation.MessageId);
                    }
                    else
                    {
                        ICommandService commandService = GetCommandServiceFromDevice(output);
                        if (commandService != null)
                        {
                            serverId = commandService.ServerId;
                            commandService.AsyncOutputDeactivate(outputDeviceId, new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException, new OutputErrorInformation(_lookupServerConfiguration, outputDeviceId, OutputErrorInformation.OutputErrorInformationErrorTypeEnum.ServerError)));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, serverId, new OutputErrorInformation(_lookupServerConfiguration, outputDeviceId, OutputErrorInformation.OutputErrorInformationErrorTypeEnum.ServerError));
            }
        }

        // User defined Event related
        /// <summary>
        /// Triggers a user-defined event.
        /// </summary>
        public void AsyncEventTrigger(Guid eventId, ResultCallbackEventHandler resultCallbackEventHandler, bool handleCallbackException = true, string triggerSource = "Unknown")
        {
            Guid serverId = Guid.Empty;
            // outcome is assigned on every path, and it is reported to telemetry after the
            // try/catch.
            string outcome;
            try
            {
                var eventType = _lookupServerConfiguration.GetEventType(eventId);
                // The command service is chosen by the event type's ServerId from
                // _commandServices, not through a device lookup. An unknown event, or a server
                // without a service entry, is ignored without any message.
                if (eventType != null && _commandServices.TryGetValue(eventType.ServerId, out var commandService))
                {
                    serverId = commandService.ServerId;
                    commandService.AsyncEventTrigger(eventId, new AsyncObjectState(resultCallbackEventHandler, null,
                        null, handleCallbackException, new EventErrorInformation(_lookupServerConfiguration, eventId)));
                    // "Success" means only that the async request was issued without throwing. The
                    // server's reply arrives later through the callback.
                    outcome = "Success";
                }
                else
                {
                    outcome = "Ignored";
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, serverId, new EventErrorInformation(_lookupServerConfiguration, eventId));
                // The exception is reported first, and the telemetry event is still sent
                // afterwards with the "Exception" outcome.
                outcome = "Exception";
            }

            // The trigger source is part of the event name, so each source, including the default
            // "Unknown", appears as a separate telemetry event.
            VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent("User-defined event triggered: " + triggerSource, new Dictionary<string, string> { { "Outcome", outcome } });
        }
    }
}
