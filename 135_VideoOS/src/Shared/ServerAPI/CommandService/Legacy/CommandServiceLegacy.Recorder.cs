/*
 * Sends recorder commands for outputs, inputs and PTZ devices to per-recorder SOAP clients, and
 * turns any failure into a CommandAPIException subtype. Each public command looks up the device's
 * recorder through Configuration and takes a client from _recorderServices, a cache keyed by
 * recorder id that is built lazily under a lock. It then calls that client with LoginToken. The
 * synchronous variants rethrow a translated exception. The async variants attach continuations
 * that report either the result or a translated exception through FireAsyncResult, but only while
 * _isloggedIn is true. HandleRecorderException turns recorder SOAP faults into error numbers
 * first, so that HandleException can map them to specific exception types.
 */
namespace VideoOS.Shared.ServerAPI.CommandService.Legacy
{
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Net;
    using System.ServiceModel;
    using System.ServiceModel.Security;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Serialization;

    using Microsoft.Extensions.Logging.Abstractions;

    using VideoOS.Common.CommandApi;
    using VideoOS.Common.Proxy.Recorder;
    using VideoOS.IdentityServer.Common;
    using VideoOS.IdentityServer.Common.Exceptions;
    using VideoOS.RemoteClient.Common.Drivers;
    using VideoOS.RemoteClient.Data.EventArgs;
    using VideoOS.RemoteClient.ServiceChannel;
    using VideoOS.RemoteClient.Universal.Recorder.Client;
    using VideoOS.RemoteClient.UI.Common.WPF.Interface;
    using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
    using VideoOS.Shared.ServerAPI.Interface;
    using VideoOS.Shared.ServerAPI.SOAP;

    using IOState = VideoOS.RemoteClient.Common.Drivers.IOState;
    using IPTZArgs = VideoOS.RemoteClient.Common.Drivers.IPTZArgs;

    /// <summary>
    /// Legacy CommandService implementation.
    /// This implementation uses SOAP calls towards the recorders.
    /// </summary>
    public abstract partial class CommandServiceLegacy : Interface.ICommandService, ICommandServiceCustomSettings, IDisposable, ICommandAPIExceptionConverter
    {
        /// <summary>
        /// Convert Exception thrown by a service to a corresponding CommandApiException subtype.
        /// </summary>
        /// <param name="ex">Exception thrown by WCF communication</param>
        /// <returns>Translated exception</returns>
        public virtual CommandAPIException HandleException(Exception ex)
        {
            // Both casts are tried: ex may already be a communication exception, or it may be a
            // WCF fault whose detail is decoded into one. When it is a fault, the decoded
            // exception replaces the first cast's result.
            CommandAPICommunicationException commException = ex as CommandAPICommunicationException;
            FaultException<ExceptionDetail> faultException = ex as FaultException<ExceptionDetail>;
            if (faultException != null)
            {
                commException = DecodeWCFException(faultException);
            }

            if (commException != null)
            {
                // The error-number checks run in order and the first match wins. A number matching
                // none of them returns commException itself, so callers still get the original
                // number and message.
                if (commException.ErrorNumber == 52000)
                {
                    return new CommandApiServiceNotStartedException();
                }

                if (commException.ErrorNumber == 51000)
                {
                    // Sub-error 51100 under error 51000 gives the same dual-authorization
                    // exception as a top-level 51100. Any other sub-error under 51000 becomes a
                    // plain unauthorized exception.
                    if (commException.SubErrorNumber == 51100)
                    {
                        return new CommandApiDualAuthorizationRequiredException() { };
                    }

                    return new CommandAPIUnauthorizedException();
                }

                if (commException.ErrorNumber == 51100)
                {
                    return new CommandApiDualAuthorizationRequiredException() { };
                }

                if (commException.ErrorNumber == 50000)
                {
                    return new CommandAPITimeProfileException();
                }

                if (commException.ErrorNumber == 55001)
                {
                    return new CommandApiPtzPresetDuplicateNameException();
                }

                if (commException.ErrorNumber == 55004)
                {
                    return new CommandApiPtzPresetNameAsKeyException();
                }

                if (commException.ErrorNumber == 55005)
                {
                    return new CommandApiPtzPresetNotCreateableUpdateableException();
                }

                if (commException.ErrorNumber == 55002)
                {
                    return new CommandApiPtzPresetUsedInPatrollingProfileException();
                }

                if (commException.ErrorNumber == 54100)
                {
                    return new CommandApiDualAuthorizationRejectedException(DualAuthorizationRejectReasonType.NotMemberOfAuthorizationRole);
                }

                if (commException.ErrorNumber == 54000)
                {
                    return new CommandApiDualAuthorizationRejectedException(DualAuthorizationRejectReasonType.SelfAuthorization);
                }

                // Reached only for communication exceptions whose number is not mapped above, so
                // neither the WebException nor the security checks below run for them.
                return commException;
            }

            if (ex is ThreadAbortException)
            {
                // The aborted thread's exception is wrapped rather than rethrown, so callers see a
                // CommandAPIException type like every other path.
                return new CommandAPIThreadAbortException("Thread has been aborted.", ex);
            }

            if (ex is WebException)
            {
                WebException webEx = ex as WebException;
                // The response is null when the request never produced an HTTP reply, for example
                // on a connection failure. Such cases skip the 401 check and are judged by Status
                // alone.
                HttpWebResponse response = webEx.Response as HttpWebResponse;
                if (response != null)
                {
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return new CommandAPIUnauthorizedException("User cannot be authorized", ex);
                    }
                }

                // A WebException whose Status is Success and whose HTTP status is not 401 matches
                // nothing here and falls through to the generic internal exception at the end.
                if ((ex as WebException).Status != WebExceptionStatus.Success)
                {
                    return new CommandAPIInternalUnreachableServerException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Server unreachable. Reason: {0}",
                            (ex as WebException).Status), ex);
                }
            }
            else
            {
                // A TLS trust failure during security negotiation is reported as an unreachable
                // server rather than as an authorization problem. This check must stay before the
                // generic SecurityNegotiationException case below.
                if (ex is SecurityNegotiationException commSecurityEx)
                {
                    if (commSecurityEx.InnerException is WebException inner && inner.Status == WebExceptionStatus.TrustFailure)
                    {
                        return new CommandAPIInternalUnreachableServerException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Server unreachable. Reason: {0}",
                                inner.Status), ex);
                    }
                }

                // A MessageSecurityException becomes unauthorized only when its inner WebException
                // carries HTTP 401. Otherwise it skips the else branch entirely and ends as a
                // generic internal exception.
                if (ex is MessageSecurityException)
                {
                    if (ex.InnerException is WebException webException)
                    {
                        if (webException.Response is HttpWebResponse response && response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            return new CommandAPIUnauthorizedException("User cannot be authorized", ex);
                        }
                    }
                }
                else
                {
                    // Any security negotiation failure not already caught as a trust failure is
                    // treated as a failed login.
                    if (ex is SecurityNegotiationException)
                    {
                        return new CommandAPIUnauthorizedException("User cannot be authorized", ex);
                    }

                    if (ex.InnerException is DefaultErrorException defaultErrorException)
                    {
                        // An identity-provider error whose ErrorResponse equals the invalid-grant
                        // constant is reported with the access-token message. Other
                        // identity-provider errors continue to the checks below.
                        if (defaultErrorException.ErrorResponse == DefaultErrorExceptionInvalidGrantError)
                        {
                            return new CommandApiIdpDefaultErrorException(AccessTokenErrorMessage, ex);
                        }
                    }

                    if (ex is AggregateException aggregateException)
                    {
                        // Only AggregateException.InnerException, the first inner exception, is
                        // translated, by recursing through the same rules. Any further inner
                        // exceptions are not reported.
                        return this.HandleException(aggregateException.InnerException);
                    }

                    if (ex is EndpointNotFoundException)
                    {
                        return new CommandAPIInternalUnreachableServerException();
                    }
                }
            }

            // The fallback keeps the original exception as the inner exception and prefixes its
            // message, e.g. "Internal error - Object reference not set".
            return new CommandAPIInternalException("Internal error - " + ex.Message, ex);
        }

        public event EventHandler<ErrorOccuredEventArgs> ErrorOccurred;

        [System.Diagnostics.DebuggerStepThrough]
        protected void FireErrorOccured(ErrorOccuredEventArgs e)
        {
            // The null-conditional call lets errors be raised with no subscribers attached.
            ErrorOccurred?.Invoke(this, e);
        }

        private static Uri GetRecorderCommandUri(Recorder recorder)
        {
            return new Uri($"{recorder.WebServerUri.AbsoluteUri}recordercommandservice/recordercommandservice.asmx");
        }

        private static void CleanUpRecorderService(IRecorderCommandServiceClient recorderService)
        {
            // Close shuts the client down gracefully, but it throws when the channel is faulted.
            // In that case Abort tears it down immediately, so cleanup itself never throws.
            try
            {
                recorderService.Close();
            }
            catch
            {
                recorderService.Abort();
            }
        }

        private IRecorderCommandServiceClient GetRecorderService([NotNull] Recorder recorder)
        {
            // The lock makes lookup, removal, creation and insertion one step, so concurrent
            // callers for the same recorder never create two clients or add a duplicate key.
            lock (_recorderServices)
            {
                var uri = GetRecorderCommandUri(recorder);
                // A cached client is reused only if its Uri still matches the recorder's current
                // address. If the recorder's web server address changes, the old client is
                // discarded and a new one is built.
                if (!_recorderServices.TryGetValue(recorder.RecorderId, out var recorderService)
                    || recorderService.Uri != uri)
                {
                    // Dispose if we have one
                    if (recorderService != null)
                    {
                        // The entry is removed before the client is closed, so the dictionary
                        // never hands out a closed client. Remove must also come before the Add
                        // below, which would throw on a duplicate key.
                        _recorderServices.Remove(recorder.RecorderId);

                        CleanUpRecorderService(recorderService);
                    }

                    // Create new client
                    recorderService = new RecorderCommandServiceClient(uri);
                    _recorderServices.Add(recorder.RecorderId, recorderService);
                }

                return recorderService;
            }
        }

        private IRecorderCommandServiceClient LookupRecorderFromDeviceId(Guid deviceId, bool throwIfNotFound = false)
        {
            // The device's Recorder property decides which cached client serves the command.
            // Devices without a recorder take the null path below.
            var recorder = Configuration.GetDevice(deviceId).Recorder;
            if (recorder == null)
            {
                if (throwIfNotFound)
                {
                    // Every public command passes true here, so those callers never receive null
                    // and any lookup failure surfaces through their catch blocks as a translated
                    // exception.
                    throw new Exception($"No recorder found for deviceID={deviceId}");
                }
                
                // Calling method with throwIfNotFound false, will have the reponsibility to check the result for null
                return null;
            }

            return GetRecorderService(recorder);
        }

        private CommandAPIException HandleRecorderException(Exception ex)
        {
            // The non-generic FaultException base type also matches typed faults, so every SOAP
            // fault is offered to the recorder client's converter first.
            var faultException = ex as FaultException;
            if (faultException != null)
            {
                if (RecorderCommandServiceClient.TryConvert(faultException, out var recorderCommandServiceClientException))
                {   
                    // The converted fault's error and sub-error numbers are copied into a
                    // CommandAPICommunicationException. HandleException can then map them, e.g.
                    // ErrorNumber 55001 becomes CommandApiPtzPresetDuplicateNameException.
                    return HandleException(new CommandAPICommunicationException(recorderCommandServiceClientException.Message)
                    {
                        ErrorNumber = recorderCommandServiceClientException.Detail.ErrorNumber,
                        SubErrorNumber = recorderCommandServiceClientException.Detail.SubErrorNumber
                    });
                }
                else
                {
                    // Faults that the recorder client cannot convert are still passed to
                    // HandleException, which may decode them as WCF ExceptionDetail faults.
                    return HandleException(ex);
                }
            }

            return HandleException(ex);
        }

        private void HandleAsyncCall(Task task, object asyncState)
        {
            // The continuation runs however the task ends. The only way results or errors reach
            // callers is through FireAsyncResult, so nothing is thrown back to the original
            // caller.
            task.ContinueWith(t =>
            {
                // Once logged out, completions are dropped silently and no result event fires for
                // requests still in flight.
                if (_isloggedIn)
                {
                    if (t.Status == TaskStatus.RanToCompletion)
                    {
                        // Commands without a return value report success as a null result paired
                        // with the caller's asyncState.
                        FireAsyncResult(null, asyncState);
                    }
                    else
                    {
                        // GetBaseException unwraps the AggregateException that a faulted task
                        // carries, so the recorder's own fault is what gets translated.
                        FireAsyncResult(HandleRecorderException(t.Exception?.GetBaseException()), asyncState);
                    }
                }
            });
        }

        /// <summary>
        /// The optional converter maps the proxy result to the value reported. When it is null, the
        /// raw proxy result is passed through unchanged.
        /// </summary>
        private void HandleAsyncCallWithResult<TResult>(Task<TResult> task, object asyncState, Func<TResult, object> converter = null)
        {
            task.ContinueWith(t =>
            {
                if (_isloggedIn)
                {
                    if (t.Status == TaskStatus.RanToCompletion)
                    {
                        FireAsyncResult(converter != null ? converter(t.Result) : t.Result, asyncState);
                    }
                    else
                    {
                        FireAsyncResult(HandleRecorderException(t.Exception?.GetBaseException()), asyncState);
                    }
                }
            });
        }

        /// <summary>
        /// This overload gives the whole task to the action, which decides for itself how to report
        /// success or failure. Reporting is still gated on the login state.
        /// </summary>
        private void HandleAsyncCallWithResult<TResult>(Task<TResult> task, Action<Task<TResult>> action)
        {
            task.ContinueWith(t =>
            {
                if (_isloggedIn)
                {
                    action(t);
                }
            });
        }

        /// <summary>
        /// All synchronous commands follow one pattern. Failures in the lookup, in the client cache
        /// or in the SOAP call are caught and rethrown as the CommandAPIException chosen by
        /// HandleRecorderException.
        /// </summary>
        public void OutputActivate(Guid outputDeviceId)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(outputDeviceId, true);
                recorderService.OutputActivate(LoginToken, outputDeviceId);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <summary>
        /// In the async variants, only failures raised before the request is issued are thrown to
        /// the caller. Later failures arrive through FireAsyncResult with asyncState.
        /// </summary>
        public void AsyncOutputActivate(Guid outputDeviceId, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(outputDeviceId, true);
                this.HandleAsyncCall(recorderService.OutputActivateAsync(LoginToken, outputDeviceId), asyncState);  
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void OutputDeactivate(Guid outputDeviceId)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(outputDeviceId, true);
                recorderService.OutputDeactivate(LoginToken, outputDeviceId);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncOutputDeactivate(Guid outputDeviceId, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(outputDeviceId, true);
                this.HandleAsyncCall(recorderService.OutputDeactivateAsync(LoginToken, outputDeviceId), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public IOState OutputGetState(Guid outputDeviceId)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(outputDeviceId, true);
                // ToDto converts the recorder proxy's state into the driver-level IOState that
                // this interface returns.
                return recorderService.OutputGetState(LoginToken, outputDeviceId).ToDto();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncOutputGetState(Guid outputDeviceId, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(outputDeviceId, true);
                // The converter makes the async result the same IOState DTO type that
                // OutputGetState returns.
                this.HandleAsyncCallWithResult(recorderService.OutputGetStateAsync(LoginToken, outputDeviceId), asyncState, state => state.ToDto());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void OutputTrigger(Guid outputDeviceId, TimeSpan duration)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(outputDeviceId, true);
                // The TimeSpan is converted to the recorder's duration type and then to its proxy
                // form before it is sent.
                recorderService.OutputTrigger(LoginToken, outputDeviceId, ConvertToRecorderTimeDuration(duration).ToProxy());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncOutputTrigger(Guid outputDeviceId, TimeSpan duration, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(outputDeviceId, true);
                this.HandleAsyncCall(recorderService.OutputTriggerAsync(LoginToken, outputDeviceId, ConvertToRecorderTimeDuration(duration).ToProxy()), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public IOState InputGetState(Guid outputDeviceId)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(outputDeviceId, true);
                // Input state is read the same way as output state: the device id selects the
                // recorder, and the proxy state is converted to IOState.
                return recorderService.InputGetState(LoginToken, outputDeviceId).ToDto();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncInputGetState(Guid outputDeviceId, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(outputDeviceId, true);
                this.HandleAsyncCallWithResult(recorderService.InputGetStateAsync(LoginToken, outputDeviceId), asyncState, state => state.ToDto());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void PTZMoveAbsolute(Guid deviceId, IPTZArgs ptzArgs)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                // The PTZ arguments are converted to the service representation first, then to the
                // proxy type the SOAP client expects.
                var args = ConvertPTZArgsToService(ptzArgs);
                recorderService.PTZMoveAbsolute(LoginToken, deviceId, args.ToProxy());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncPTZMoveAbsolute(Guid deviceId, IPTZArgs ptzArgs, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                var args = ConvertPTZArgsToService(ptzArgs);
                this.HandleAsyncCall(recorderService.PTZMoveAbsoluteAsync(LoginToken, deviceId, args.ToProxy()), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void PTZMoveRelative(Guid deviceId, IPTZArgs ptzArgs)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                var args = ConvertPTZArgsToService(ptzArgs);
                recorderService.PTZMoveRelative(LoginToken, deviceId, args.ToProxy());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncPTZMoveRelative(Guid deviceId, IPTZArgs ptzArgs, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                var args = ConvertPTZArgsToService(ptzArgs);
                this.HandleAsyncCall(recorderService.PTZMoveRelativeAsync(LoginToken, deviceId, args.ToProxy()), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncPTZSendDriverCommand(Guid deviceId, IPTZArgs ptzArgs, string command, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                // Only the command string is forwarded to the recorder's driver. The call
                // completes without a result value.
                this.HandleAsyncCall(recorderService.SendDriverCommandAsync(LoginToken, deviceId, command), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncSendDriverCommandWithResponse(Guid deviceId, string command, string parameter, Action<string, object> responseAction, object userState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                // The action overload is used so that the string response, or a formatted error,
                // goes to responseAction instead of the async-result event.
                this.HandleAsyncCallWithResult(recorderService.SendDriverCommandWithResponseAsync(LoginToken, deviceId, command, parameter),
                    task =>
                    {
                        if (task.IsCompleted && task.Status != TaskStatus.Faulted)
                        {
                            // On success the recorder's response string is handed to the caller
                            // together with userState.
                            responseAction(task.Result, userState);
                        }
                        else
                        {
                            var exception = task.Exception?.GetBaseException();
                            if (exception != null)
                            {
                                // Errors are given to responseAction as text in the "ERROR:" form.
                                // A message that already starts with "ERROR:" is passed unchanged.
                                // A message "Timeout" with HResult 5 becomes "ERROR: 5: Timeout".
                                var response = (exception.Message != null && exception.Message.StartsWith("ERROR:")
                                    ? exception.Message
                                    : $"ERROR: {exception.HResult}: {exception.Message}");

                                responseAction(response, userState);
                            }
                        }
                    });
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void PTZMoveStart(Guid deviceId, IPTZArgs ptzArgs)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                var args = ConvertPTZArgsToService(ptzArgs);
                recorderService.PTZMoveStart(LoginToken, deviceId, args.ToProxy());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncPTZMoveStart(Guid deviceId, IPTZArgs ptzArgs, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                var args = ConvertPTZArgsToService(ptzArgs);
                HandleAsyncCall(recorderService.PTZMoveStartAsync(LoginToken, deviceId, args.ToProxy()), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void PTZMoveHome(Guid deviceId)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                recorderService.PTZMoveHome(LoginToken, deviceId);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncPTZMoveHome(Guid deviceId, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                this.HandleAsyncCall(recorderService.PTZMoveHomeAsync(LoginToken, deviceId), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void PTZMoveStop(Guid deviceId)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                recorderService.PTZMoveStop(LoginToken, deviceId);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncPTZMoveStop(Guid deviceId, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                this.HandleAsyncCall(recorderService.PTZMoveStopAsync(LoginToken, deviceId), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void PTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId,true);
                // The zoom target is sent as a center point plus zoom, together with the reference
                // frame width and height that the point is measured against.
                recorderService.PTZCenter(LoginToken, deviceId, refWidth, refHeight, centerX, centerY, zoom);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncPTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                this.HandleAsyncCall(recorderService.PTZCenterAsync(LoginToken, deviceId, refWidth, refHeight, centerX, centerY, zoom), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void PTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double right, double bottom)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                recorderService.PTZRectangle(LoginToken, deviceId, refWidth, refHeight, left, top, bottom, right);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncPTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                this.HandleAsyncCall(recorderService.PTZRectangleAsync(LoginToken, deviceId, refWidth, refHeight, left, top, bottom, right), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public IPTZArgs PTZGetAbsolutePosition(Guid deviceId)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                // The proxy position is converted to a DTO, and ConvertPTZArgsFromService then
                // builds the IPTZArgs returned to the caller.
                var res = recorderService.PTZGetAbsolutePosition(LoginToken, deviceId).ToDto();
                return ConvertPTZArgsFromService(res);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncPTZGetAbsolutePosition(Guid deviceId, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                // The async result is the output of ToDto on the proxy position, reported through
                // FireAsyncResult.
                this.HandleAsyncCallWithResult(recorderService.PTZGetAbsolutePositionAsync(LoginToken, deviceId), asyncState, result => result.ToDto());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void PTZReserveSession(Guid deviceId)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                // The session reservation is requested with the current LoginToken for this device
                // on its recorder.
                recorderService.PTZReserveSession(LoginToken, deviceId);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        public void AsyncPTZReserveSession(Guid deviceId, object asyncState)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId, true);
                this.HandleAsyncCall(recorderService.PTZReserveSessionAsync(LoginToken, deviceId), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }
    }
}
