/*
 * Part of the CommandService class that sits between callers and the server and recorder proxies.
 * It builds one recorder command client per recorder, caches it in _recorderServices and
 * subscribes this class's completion handlers to it. It turns SOAP, WCF and transport exceptions
 * into CommandAPI exception types and converts PTZ arguments, durations and enum values between
 * the proxy and caller types. Server calls go straight to _serverService, with any exception
 * passed through HandleException. Login and AsyncLogin store _loginInstanceId and reuse the token
 * held in _loginInfo under _loginInfoLock; the one-shot _tokenExpireTimer later calls AsyncLogin
 * again, and _serverService_LoginCompleted either completes the login or reschedules that timer.
 */
using System;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.ComponentModel;
using System.Net;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using System.Globalization;

using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using System.Threading;
using VideoOS.Shared.ServerAPI.EnvironmentProxy;
using VideoOS.Common.Drivers;

namespace VideoOS.Common.CommandApi
{
    using AuthorizationActionType = VideoOS.Shared.ServerAPI.WCF.Interface.AuthorizationActionType;
    using IAsyncCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs;
    using ILoginCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.ILoginCompletedEventArgs;
    using PTZPairDouble = VideoOS.RemoteClient.Common.Drivers.PTZPairDouble;
    using PTZPairBoolean = VideoOS.RemoteClient.Common.Drivers.PTZPairBoolean;
    using ICommandService = VideoOS.Shared.ServerAPI.ICommandService;

    ///<summary>
    /// Access to the server via this interface.
    ///</summary>
    public partial class CommandService : ICommandService, IDisposable
    {
        /// <summary>
        /// Returns the recorder client for recorderId. A cached client gets its Url and
        /// AuthorizationId rewritten on every lookup. Otherwise a new client is created for a
        /// recorder that Configuration knows, cached and subscribed to every completion handler.
        /// Returns null when Configuration is null or the recorder is unknown, and callers must
        /// allow for that.
        /// </summary>
        private VideoOS.Common.Proxy.Recorder.RecorderCommandService GetRecorderService(Guid recorderId)
        {
            // With no configuration there is no address to build a client from, so nothing is
            // created or cached.
            if (Configuration == null)
                return null;

            // A cache entry that is missing, or is not of the proxy client type, gives null and
            // sends control to the creation branch below.
            VideoOS.Common.Proxy.Recorder.RecorderCommandService service = _recorderServices[recorderId] as VideoOS.Common.Proxy.Recorder.RecorderCommandService;
            if (service != null)
            {
                // if the recorders address has been changed, then the service must be updated with the new address
                Recorder recorder = Configuration.GetRecorder(recorderId);
                service.Url = GetRecorderCommandUri(recorder).ToString();
                service.AuthorizationId = _serverService.DualAuthorizationId;
            }
            // Creation happens only on a cache miss. An unknown recorder returns null and caches
            // nothing, so a later call tries again once the recorder appears in Configuration.
            if (service == null)
            {
                Recorder recorder = Configuration.GetRecorder(recorderId);
                if (recorder != null)
                {
                    service = new VideoOS.Common.Proxy.Recorder.RecorderCommandService();
                    service.Url = GetRecorderCommandUri(recorder).ToString();

                    // The client is cached as soon as it is created. Because later lookups take
                    // the cached branch, the handlers below are attached only once per client, and
                    // repeated lookups never stack duplicate subscriptions.
                    _recorderServices[recorderId] = service;

                    // Each asynchronous operation on the client reports through its own Completed
                    // event, which is routed to the matching recorderService_ handler on this
                    // class.
                    service.OutputActivateCompleted += new VideoOS.Common.Proxy.Recorder.OutputActivateCompletedEventHandler(recorderService_OutputActivateCompleted);
                    service.OutputDeactivateCompleted += new VideoOS.Common.Proxy.Recorder.OutputDeactivateCompletedEventHandler(recorderService_OutputDeactivateCompleted);
                    service.OutputGetStateCompleted += new VideoOS.Common.Proxy.Recorder.OutputGetStateCompletedEventHandler(recorderService_OutputGetStateCompleted);
                    service.OutputTriggerCompleted += new VideoOS.Common.Proxy.Recorder.OutputTriggerCompletedEventHandler(recorderService_OutputTriggerCompleted);
                    service.InputGetStateCompleted += new VideoOS.Common.Proxy.Recorder.InputGetStateCompletedEventHandler(recorderService_InputGetStateCompleted);
                    service.PTZMoveAbsoluteCompleted += new VideoOS.Common.Proxy.Recorder.PTZMoveAbsoluteCompletedEventHandler(recorderService_PTZMoveAbsoluteCompleted);
                    service.PTZMoveRelativeCompleted += new VideoOS.Common.Proxy.Recorder.PTZMoveRelativeCompletedEventHandler(recorderService_PTZMoveRelativeCompleted);
                    service.PTZMoveStartCompleted += new VideoOS.Common.Proxy.Recorder.PTZMoveStartCompletedEventHandler(recorderService_PTZMoveStartCompleted);
                    service.PTZMoveHomeCompleted += new VideoOS.Common.Proxy.Recorder.PTZMoveHomeCompletedEventHandler(recorderService_PTZMoveHomeCompleted);
                    service.PTZMoveStopCompleted += new VideoOS.Common.Proxy.Recorder.PTZMoveStopCompletedEventHandler(recorderService_PTZMoveStopCompleted);
                    service.PTZCenterCompleted += new VideoOS.Common.Proxy.Recorder.PTZCenterCompletedEventHandler(recorderService_PTZCenterCompleted);
                    service.PTZRectangleCompleted += new VideoOS.Common.Proxy.Recorder.PTZRectangleCompletedEventHandler(recorderService_PTZRectangleCompleted);
                    service.PTZGetAbsolutePositionCompleted += new VideoOS.Common.Proxy.Recorder.PTZGetAbsolutePositionCompletedEventHandler(recorderService_PTZGetAbsolutePositionCompleted);
                    service.PTZGetSessionInfoCompleted += new VideoOS.Common.Proxy.Recorder.PTZGetSessionInfoCompletedEventHandler(recorderService_PTZGetSessionInfoCompleted);
                    service.PTZReleaseSessionCompleted += new VideoOS.Common.Proxy.Recorder.PTZReleaseSessionCompletedEventHandler(recorderService_PTZReleaseSessionCompleted);
                    service.PTZReserveSessionCompleted += new VideoOS.Common.Proxy.Recorder.PTZReserveSessionCompletedEventHandler(recorderService_PTZReserveSessionCompleted);
                    service.PTZExtendedManualSessionCompleted += new VideoOS.Common.Proxy.Recorder.PTZExtendedManualSessionCompletedEventHandler(recorderService_PTZPausePatrollingSessionCompleted);
                    service.PTZActivatePatrollingSchemaCompleted += new VideoOS.Common.Proxy.Recorder.PTZActivatePatrollingSchemaCompletedEventHandler(recorderService_PTZActivatePatrollingSchemaCompleted);
                    service.PTZDeactivatePatrollingSchemaCompleted += new VideoOS.Common.Proxy.Recorder.PTZDeactivatePatrollingSchemaCompletedEventHandler(recorderService_PTZDeactivatePatrollingSchemaCompleted);
                    service.PresetGetListCompleted += new VideoOS.Common.Proxy.Recorder.PresetGetListCompletedEventHandler(recorderService_PresetGetListCompleted);
                    service.PresetMoveToCompleted += new VideoOS.Common.Proxy.Recorder.PresetMoveToCompletedEventHandler(recorderService_PresetMoveToCompleted);
                    service.PresetSetCompleted += new VideoOS.Common.Proxy.Recorder.PresetSetCompletedEventHandler(recorderService_PresetSetCompleted);
                    service.SequencesGetTypesCompleted += new VideoOS.Common.Proxy.Recorder.SequencesGetTypesCompletedEventHandler(recorderService_SequencesGetTypesCompleted);
                    service.SequencesGetCompleted += new VideoOS.Common.Proxy.Recorder.SequencesGetCompletedEventHandler(recorderService_SequencesGetCompleted);
                    service.SequencesGetAroundCompleted += new VideoOS.Common.Proxy.Recorder.SequencesGetAroundCompletedEventHandler(recorderService_SequencesGetAroundCompleted);
                    service.SequencesGetAroundWithSpanCompleted += new VideoOS.Common.Proxy.Recorder.SequencesGetAroundWithSpanCompletedEventHandler(recorderService_SequencesGetAroundWithSpanCompleted);
                    service.JPEGGetAtCompleted += new VideoOS.Common.Proxy.Recorder.JPEGGetAtCompletedEventHandler(recorderService_JPEGGetAtCompleted);
                    service.JPEGGetAtOrBeforeCompleted += new VideoOS.Common.Proxy.Recorder.JPEGGetAtOrBeforeCompletedEventHandler(recorderService_JPEGGetAtOrBeforeCompleted);
                    service.JPEGGetAtOrAfterCompleted += new VideoOS.Common.Proxy.Recorder.JPEGGetAtOrAfterCompletedEventHandler(recorderService_JPEGGetAtOrAfterCompleted);
                    service.SmartSearchStartCompleted += new VideoOS.Common.Proxy.Recorder.SmartSearchStartCompletedEventHandler(recorderService_SmartSearchStartCompleted);
                    service.SmartSearchCancelCompleted += new VideoOS.Common.Proxy.Recorder.SmartSearchCancelCompletedEventHandler(recorderService_SmartSearchCancelCompleted);
                    service.SmartSearchGetStatusCompleted += new VideoOS.Common.Proxy.Recorder.SmartSearchGetStatusCompletedEventHandler(recorderService_SmartSearchGetStatusCompleted);
                    service.SmartSearchGetResultCompleted += new VideoOS.Common.Proxy.Recorder.SmartSearchGetResultCompletedEventHandler(recorderService_SmartSearchGetResultCompleted);
                    service.TimeLineInformationGetCompleted += new VideoOS.Common.Proxy.Recorder.TimeLineInformationGetCompletedEventHandler(recorderService_TimeLineInformationGetCompleted);
                    service.MulticastStartCompleted += new VideoOS.Common.Proxy.Recorder.MulticastStartCompletedEventHandler(recorderService_MulticastStartCompleted);
                    service.MulticastStopCompleted += new VideoOS.Common.Proxy.Recorder.MulticastStopCompletedEventHandler(recorderService_MulticastStopCompleted);
                    service.MulticastContinueCompleted += new VideoOS.Common.Proxy.Recorder.MulticastContinueCompletedEventHandler(recorderService_MulticastContinueCompleted);
                    service.StartRecordingCompleted += new VideoOS.Common.Proxy.Recorder.StartRecordingCompletedEventHandler(recorderService_StartRecordingCompleted);
                    service.StartManualRecordingCompleted += new VideoOS.Common.Proxy.Recorder.StartManualRecordingCompletedEventHandler(recorderService_StartManualRecordingCompleted);
                    service.StopManualRecordingCompleted += new VideoOS.Common.Proxy.Recorder.StopManualRecordingCompletedEventHandler(recorderService_StopManualRecordingCompleted);
                    service.IsManualRecordingCompleted += new VideoOS.Common.Proxy.Recorder.IsManualRecordingCompletedEventHandler(recorderService_IsManualRecordingCompleted);
                    // The dual authorization id is copied when the client is created. Cached
                    // clients get the current id again on each later lookup.
                    service.AuthorizationId = _serverService.DualAuthorizationId;
                    // The completion of a driver command that expects a response goes to the
                    // handler below. That handler relies on the UserState shape the request was
                    // started with.
                    service.SendDriverCommandWithResponseCompleted += RecorderService_SendDriverCommandWithResponseCompleted;
                }
                else
                    return null;
            }
            return service;
        }

        /// <summary>
        /// Delivers a driver command's answer to the caller's callback rather than throwing.
        /// UserState must be an AsyncStateRecorder whose AsyncStateCaller is a Tuple of a callback
        /// and the caller's own state. The callback gets the caller's state back in both the
        /// success and the failure case.
        /// </summary>
        private void RecorderService_SendDriverCommandWithResponseCompleted(object sender, VideoOS.Common.Proxy.Recorder.SendDriverCommandWithResponseCompletedEventArgs e)
        {
            Tuple<Action<string, object>, object> async = (e.UserState as AsyncStateRecorder).AsyncStateCaller as Tuple<Action<string, object>, object>;

            // A failure is passed on as text and not as an exception. For example, an error with
            // HResult 5 and message "Timeout" reaches the callback as "ERROR: 5: Timeout", so
            // callbacks must tell errors apart from results by that prefix.
            if (e.Error != null)
                async.Item1(String.Format("ERROR: {0}: {1}", e.Error.HResult, e.Error.Message), async.Item2);
            else
                async.Item1(e.Result, async.Item2);
        }

        /// <summary>
        /// Finds the recorder that owns a device and returns that recorder's client through
        /// GetRecorderService. The device must be known to Configuration because the GetDevice
        /// result is used without a check. A device with no recorder gives null.
        /// </summary>
        private VideoOS.Common.Proxy.Recorder.RecorderCommandService LookupRecorderFromDeviceId(Guid deviceId)
        {
            Recorder recorder = Configuration.GetDevice(deviceId).Recorder;
            if (recorder == null)
                return null;

            return GetRecorderService(recorder.RecorderId);
        }

        /// <summary>
        /// Builds a CommandAPISoapException from a SOAP fault. The fault message is kept,
        /// ErrorNumber and SubErrorNumber are read from child elements of the detail root,
        /// ErrorCode is read from a root attribute, and the SOAP fault code is mapped to FaultCode.
        /// For example, a detail of &lt;detail
        /// ErrorCode="7"&gt;&lt;ErrorNumber&gt;12&lt;/ErrorNumber&gt;&lt;/detail&gt; gives
        /// ErrorNumber 12 and ErrorCode 7, and SubErrorNumber keeps its default.
        /// </summary>
        private CommandAPISoapException DecodeSoapException(SoapException soapEx)
        {
            CommandAPISoapException exception = new CommandAPISoapException(soapEx.Message);
            // Parsing failures are swallowed on purpose so that decoding never throws. These
            // include a null Detail, malformed XML and non-numeric text. Numbers read before the
            // failure stay set, and the rest keep their defaults.
            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(soapEx.Detail.OuterXml);
                XmlNode errorNumberElement = document.DocumentElement.SelectSingleNode("ErrorNumber");
                if (errorNumberElement != null)
                    exception.ErrorNumber = Convert.ToInt32(errorNumberElement.InnerText, CultureInfo.InvariantCulture);
                XmlNode subErrorNumberElement = document.DocumentElement.SelectSingleNode("SubErrorNumber");
                if (subErrorNumberElement != null)
                    exception.SubErrorNumber = Convert.ToInt32(subErrorNumberElement.InnerText, CultureInfo.InvariantCulture);
                XmlNode errorCodeAttribute = document.DocumentElement.Attributes["ErrorCode"];
                if (errorCodeAttribute != null)
                    exception.ErrorCode = Convert.ToInt32(errorCodeAttribute.InnerText, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }

            // Only the four standard SOAP fault codes are recognised. Any other code leaves
            // FaultCode at its default value.
            if (soapEx.Code == SoapException.ClientFaultCode)
                exception.FaultCode = FaultCode.Client;
            else if (soapEx.Code == SoapException.ServerFaultCode)
                exception.FaultCode = FaultCode.Server;
            else if (soapEx.Code == SoapException.VersionMismatchFaultCode)
                exception.FaultCode = FaultCode.VersionMismatch;
            else if (soapEx.Code == SoapException.MustUnderstandFaultCode)
                exception.FaultCode = FaultCode.MustUnderstand;

            return exception;
        }

        /// <summary>
        /// Builds a CommandAPISoapException from a WCF fault and keeps the fault as its inner
        /// exception. A numeric fault code name becomes ErrorNumber, and a numeric subcode name
        /// becomes SubErrorNumber. Otherwise known message prefixes are turned into ErrorCode
        /// values, so that HandleException can later raise specific exception types.
        /// </summary>
        private static CommandAPISoapException DecodeWCFException(System.ServiceModel.FaultException<System.ServiceModel.ExceptionDetail> faultException)
        {
            CommandAPISoapException exception = new CommandAPISoapException(faultException.Message, faultException);
            try
            {
                if (faultException.Code != null && faultException.Code != null)
                {
                    int code;
                    // For example, a code named "42" with a subcode named "3" gives ErrorNumber 42
                    // and SubErrorNumber 3. A non-numeric subcode leaves SubErrorNumber unset,
                    // because the assignment depends on TryParse succeeding.
                    if (int.TryParse(faultException.Code.Name, out code))
                    {
                        exception.ErrorNumber = code;
                        if (faultException.Code.SubCode != null && int.TryParse(faultException.Code.SubCode.Name, out code))
                            exception.SubErrorNumber = code;
                    }
                    else if (faultException.Message.StartsWith("VMO61008", StringComparison.Ordinal)) //VMO61008: The SOAP response could not be parsed: the server sent back HTML in the HTTP body, which was probably a server-side error message
                        exception.ErrorNumber = (int)ErrorCode.InternalUserUnauthorized;
                    else if (faultException.Message.StartsWith("VMO60169", StringComparison.Ordinal)) //display a nice message in case the PTZ preset duplicate name exception is returned.
                        exception.ErrorNumber = (int)ErrorCode.PtzPresetDuplicateName;
                    else if (faultException.Message.StartsWith("VMO60320", StringComparison.Ordinal)) //display a nice message in case the PTZ preset name as a key need used exception is returned.
                        exception.ErrorNumber = (int)ErrorCode.PtzPresetNameAsKeyNeedUsed;
                    else if (faultException.Message.StartsWith("VMO60197", StringComparison.Ordinal)) //display a nice message in case the PTZ preset update not allow.
                        exception.ErrorNumber = (int)ErrorCode.PtzPresetNotCreateableUpdateable;
                    else if (faultException.Message.StartsWith("VMO60270", StringComparison.Ordinal)) //display a nice message in case the PTZ preset has used by patrolin profile.
                        exception.ErrorNumber = (int)ErrorCode.PtzPresetUsedInPatrollingProfile;
                    else if (faultException.Message.StartsWith("VMO60167", StringComparison.Ordinal)) //return ErrorCode.PtzPresetNoPermission when saving presets to admins that's now allowed to edit them
                        exception.ErrorNumber = (int)ErrorCode.PtzPresetNoPermission;
                }
            }
            catch (Exception)
            {
            }

            return exception;
        }

        /// <summary>
        /// Overload for the WCF interface's completion arguments. It throws the error captured by
        /// the asynchronous call, so completion handlers can handle it in their own catch block,
        /// the same way as a synchronous failure.
        /// </summary>
        private void ValidateAsyncResponse(IAsyncCompletedEventArgs asyncCompletedEventArgs)
        {
            if (asyncCompletedEventArgs.Error != null)
                throw asyncCompletedEventArgs.Error;
        }

        /// <summary>
        /// The same check for the standard AsyncCompletedEventArgs, which the recorder proxy
        /// completions use.
        /// </summary>
        private void ValidateAsyncResponse(AsyncCompletedEventArgs asyncCompletedEventArgs)
        {
            if (asyncCompletedEventArgs.Error != null)
                throw asyncCompletedEventArgs.Error;
        }

        /// <summary>
        /// Returns, and does not throw, the CommandAPI exception that callers should see; call
        /// sites then throw it. SOAP and WCF faults are decoded first and mapped by their numbers.
        /// Transport and security exceptions are checked after that. Anything unmatched becomes a
        /// CommandAPIInternalException with "Internal error - " before the original message.
        /// </summary>
        private CommandAPIException HandleException(Exception ex)
        {
            CommandAPISoapException soapAPIException = null;
            if (ex is SoapException)
            {
                soapAPIException = DecodeSoapException(ex as SoapException);
            }
            else if (ex is System.ServiceModel.FaultException<System.ServiceModel.ExceptionDetail>)
            {
                soapAPIException = DecodeWCFException(ex as System.ServiceModel.FaultException<System.ServiceModel.ExceptionDetail>);
            }

            if (soapAPIException != null)
            {
                // ErrorCode is checked before any ErrorNumber, so a fault carrying ErrorCode 10061
                // maps to the unreachable-server exception whatever its ErrorNumber is.
                if (soapAPIException.ErrorCode == 10061)
                    return new CommandAPIInternalUnreachableServerException();
                else if (soapAPIException.ErrorNumber == (int)ErrorCode.ApiServiceNotStarted)
                    return new CommandApiServiceNotStartedException();
                else if (soapAPIException.ErrorNumber == (int)ErrorCode.InternalUserUnauthorized)
                    if (soapAPIException.SubErrorNumber == (int)ErrorCode.InternalDualAuthRequired)
                        return new CommandApiDualAuthorizationRequiredException();
                    else
                        return new CommandAPIUnauthorizedException();
                else if (soapAPIException.ErrorNumber == (int)ErrorCode.InternalDualAuthRequired)
                    return new CommandApiDualAuthorizationRequiredException();
                else if (soapAPIException.ErrorNumber == (int)ErrorCode.InternalOutsideTimeProfile)
                    return new CommandAPITimeProfileException();
                else if (soapAPIException.ErrorNumber == (int)ErrorCode.PtzPresetDuplicateName)
                    return new CommandApiPtzPresetDuplicateNameException();
                else if (soapAPIException.ErrorNumber == (int)ErrorCode.PtzPresetNameAsKeyNeedUsed)
                    return new CommandApiPtzPresetNameAsKeyException();
                else if (soapAPIException.ErrorNumber == (int)ErrorCode.PtzPresetNotCreateableUpdateable)
                    return new CommandApiPtzPresetNotCreateableUpdateableException();
                else if (soapAPIException.ErrorNumber == (int)ErrorCode.PtzPresetUsedInPatrollingProfile)
                    return new CommandApiPtzPresetUsedInPatrollingProfileException();
                else if (soapAPIException.ErrorNumber == (int)ErrorCode.InternalAuthorizationUnauthorized)
                    return new CommandApiDualAuthorizationRejectedException(DualAuthorizationRejectReasonType.NotMemberOfAuthorizationRole);
                else if (soapAPIException.ErrorNumber == (int)ErrorCode.InternalSelfAuthorization)
                    return new CommandApiDualAuthorizationRejectedException(DualAuthorizationRejectReasonType.SelfAuthorization);
                else
                    return soapAPIException;
            }
            // Only exceptions that are not SOAP or WCF faults reach this point, because a decoded
            // fault always returns above.
            if (ex is System.Threading.ThreadAbortException)
            {
                return new CommandAPIThreadAbortException("Thread has been aborted.", ex);
            }
            else if (ex is WebException)
            {
                // An HTTP 401 response means unauthorized. Any other status except Success means
                // unreachable, with the status named in the message. A WebException with status
                // Success and no 401 response falls through to the generic internal exception.
                if ((ex as WebException).Response is HttpWebResponse && ((ex as WebException).Response as HttpWebResponse).StatusCode == HttpStatusCode.Unauthorized)
                    return new CommandAPIUnauthorizedException("User cannot be authorized", ex);
                else if ((ex as WebException).Status != WebExceptionStatus.Success)
                    return new CommandAPIInternalUnreachableServerException(string.Format(CultureInfo.InvariantCulture, "Server unreachable. Reason: {0}", (ex as WebException).Status), ex);
            }
            else if (ex is System.ServiceModel.Security.MessageSecurityException)
            {
                // A message security failure is mapped only when its inner WebException carries a
                // 401 response. Other cases fall through to the generic internal exception.
                var innerEx = ex.InnerException as WebException;
                if (innerEx != null && innerEx.Response is HttpWebResponse && (innerEx.Response as HttpWebResponse).StatusCode == HttpStatusCode.Unauthorized)
                {
                    return new CommandAPIUnauthorizedException("User cannot be authorized", ex);
                }
            }
            else if (ex is System.ServiceModel.Security.SecurityNegotiationException)
            {
                return new CommandAPIUnauthorizedException("User cannot be authorized", ex);
            }
            else if (ex.InnerException is VideoOS.IdentityServer.Common.Exceptions.DefaultErrorException &&
                (ex.InnerException as VideoOS.IdentityServer.Common.Exceptions.DefaultErrorException).ErrorResponse == DefaultErrorExceptionInvalidGrantError)
            {
                return new CommandApiIdpDefaultErrorException(AccessTokenErrorMessage, ex);
            }

            return new CommandAPIInternalException("Internal error - " + ex.Message, ex);
        }

        /// <summary>
        /// Copies the movement, speed and automatic name/value pairs into the recorder proxy's
        /// arrays in the same order. The three source collections must be non-null, because foreach
        /// over null throws. Empty collections give empty arrays, not null.
        /// </summary>
        private VideoOS.Common.Proxy.Recorder.PTZArgs ConvertPTZArgsToService(VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs)
        {
            VideoOS.Common.Proxy.Recorder.PTZArgs args = new VideoOS.Common.Proxy.Recorder.PTZArgs();
            ArrayList movements = new ArrayList();
            foreach (PTZPairDouble pair in ptzArgs.movement)
            {
                VideoOS.Common.Proxy.Recorder.PTZPairDouble service = new VideoOS.Common.Proxy.Recorder.PTZPairDouble();
                service.name = pair.Name;
                service.value = pair.Value;

                movements.Add(service);
            }
            // ToArray(Type) builds an array of the proxy pair type. The cast is needed because
            // ToArray returns a plain Array.
            args.movement = (VideoOS.Common.Proxy.Recorder.PTZPairDouble[])movements.ToArray(typeof(VideoOS.Common.Proxy.Recorder.PTZPairDouble));
            ArrayList speeds = new ArrayList();
            foreach (PTZPairDouble pair in ptzArgs.speed)
            {
                VideoOS.Common.Proxy.Recorder.PTZPairDouble service = new VideoOS.Common.Proxy.Recorder.PTZPairDouble();
                service.name = pair.Name;
                service.value = pair.Value;

                speeds.Add(service);
            }
            args.speed = (VideoOS.Common.Proxy.Recorder.PTZPairDouble[])speeds.ToArray(typeof(VideoOS.Common.Proxy.Recorder.PTZPairDouble));
            ArrayList automatics = new ArrayList();
            foreach (PTZPairBoolean pair in ptzArgs.automatic)
            {
                VideoOS.Common.Proxy.Recorder.PTZPairBoolean service = new VideoOS.Common.Proxy.Recorder.PTZPairBoolean();
                service.name = pair.Name;
                service.value = pair.Value;

                automatics.Add(service);
            }
            args.automatic = (VideoOS.Common.Proxy.Recorder.PTZPairBoolean[])automatics.ToArray(typeof(VideoOS.Common.Proxy.Recorder.PTZPairBoolean));

            return args;
        }

        /// <summary>
        /// The reverse of the private conversion above. Null proxy arrays are skipped, and each
        /// present array adds its pairs, in order, to the lists of a new PTZArgs. Each element is
        /// cast to the recorder proxy pair type as the loop reads it.
        /// </summary>
        private VideoOS.RemoteClient.Common.Drivers.IPTZArgs ConvertPTZArgsFromService(VideoOS.Shared.ServerAPI.Interface.IPTZArgs ptzArgs)
        {
            var args = new VideoOS.RemoteClient.Common.Drivers.PTZArgs();
            if (ptzArgs.movement != null)
            {
                foreach (VideoOS.Common.Proxy.Recorder.PTZPairDouble pair in ptzArgs.movement)
                {
                    PTZPairDouble driver = new PTZPairDouble();
                    driver.Name = pair.name;
                    driver.Value = pair.value;

                    args.movement.Add(driver);
                }
            }
            if (ptzArgs.speed != null)
            {
                foreach (VideoOS.Common.Proxy.Recorder.PTZPairDouble pair in ptzArgs.speed)
                {
                    PTZPairDouble driver = new PTZPairDouble();
                    driver.Name = pair.name;
                    driver.Value = pair.value;

                    args.speed.Add(driver);
                }
            }
            if (ptzArgs.automatic != null)
            {
                foreach (VideoOS.Common.Proxy.Recorder.PTZPairBoolean pair in ptzArgs.automatic)
                {
                    PTZPairBoolean driver = new PTZPairBoolean();
                    driver.Name = pair.name;
                    driver.Value = pair.value;

                    args.automatic.Add(driver);
                }
            }

            return args;
        }

        /// <summary>
        /// The recorder's PTZ arguments from the drivers' PtzArgs (064) that the event server's PTZ message handlers
        /// build by movement and speed name (pan, tilt, zoom), pair for pair as above.
        /// </summary>
        public static VideoOS.Common.Proxy.Recorder.PTZArgs ConvertPTZArgsToService(VideoOS.Common.Integration.Drivers.PtzArgs ptzArgs)
        {
            // Works like the private overload but reads the pairs through GetMovementList,
            // GetSpeedList and GetAutomaticList. It is static, so it needs no service instance.
            // Empty lists give empty arrays.
            VideoOS.Common.Proxy.Recorder.PTZArgs args = new VideoOS.Common.Proxy.Recorder.PTZArgs();
            ArrayList movements = new ArrayList();
            foreach (VideoOS.Common.Integration.Drivers.PtzPairDouble pair in ptzArgs.GetMovementList())
                movements.Add(new VideoOS.Common.Proxy.Recorder.PTZPairDouble { name = pair.Name, value = pair.Value });
            args.movement = (VideoOS.Common.Proxy.Recorder.PTZPairDouble[])movements.ToArray(typeof(VideoOS.Common.Proxy.Recorder.PTZPairDouble));
            ArrayList speeds = new ArrayList();
            foreach (VideoOS.Common.Integration.Drivers.PtzPairDouble pair in ptzArgs.GetSpeedList())
                speeds.Add(new VideoOS.Common.Proxy.Recorder.PTZPairDouble { name = pair.Name, value = pair.Value });
            args.speed = (VideoOS.Common.Proxy.Recorder.PTZPairDouble[])speeds.ToArray(typeof(VideoOS.Common.Proxy.Recorder.PTZPairDouble));
            ArrayList automatics = new ArrayList();
            foreach (VideoOS.Common.Integration.Drivers.PtzPairBoolean pair in ptzArgs.GetAutomaticList())
                automatics.Add(new VideoOS.Common.Proxy.Recorder.PTZPairBoolean { name = pair.Name, value = pair.Value });
            args.automatic = (VideoOS.Common.Proxy.Recorder.PTZPairBoolean[])automatics.ToArray(typeof(VideoOS.Common.Proxy.Recorder.PTZPairBoolean));
            return args;
        }

        /// <summary>
        /// The recorder's answer as the drivers' PtzArgs (064), whose Pan, Tilt and Zoom read the pairs by name.
        /// </summary>
        public static VideoOS.Common.Integration.Drivers.PtzArgs ConvertPTZArgsFromService(VideoOS.Common.Proxy.Recorder.PTZArgs ptzArgs)
        {
            // Null arrays are skipped. Each pair goes through SetMovement, SetSpeed or SetAuto
            // under its name, in array order.
            var args = new VideoOS.Common.Integration.Drivers.PtzArgs();
            if (ptzArgs.movement != null)
                foreach (VideoOS.Common.Proxy.Recorder.PTZPairDouble pair in ptzArgs.movement)
                    args.SetMovement(pair.name, pair.value);
            if (ptzArgs.speed != null)
                foreach (VideoOS.Common.Proxy.Recorder.PTZPairDouble pair in ptzArgs.speed)
                    args.SetSpeed(pair.name, pair.value);
            if (ptzArgs.automatic != null)
                foreach (VideoOS.Common.Proxy.Recorder.PTZPairBoolean pair in ptzArgs.automatic)
                    args.SetAuto(pair.name, pair.value);
            return args;
        }

        /// <summary>
        /// A TimeSpan tick is 100 nanoseconds, so dividing by 10 gives microseconds, and integer
        /// division drops anything smaller. For example, 1.5 seconds is 15,000,000 ticks, which
        /// gives 1,500,000 µs, while 15 ticks (1.5 µs) gives 1 µs.
        /// </summary>
        private ITimeDuration ConvertToServerTimeDuration(TimeSpan timeSpan)
        {
            ITimeDuration duration = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            duration.MicroSeconds = timeSpan.Ticks / 10;

            return duration;
        }

        /// <summary>
        /// Does the same microsecond conversion for the recorder proxy's own TimeDuration type,
        /// which is separate from the server's type above.
        /// </summary>
        private VideoOS.Common.Proxy.Recorder.TimeDuration ConvertToRecorderTimeDuration(TimeSpan timeSpan)
        {
            VideoOS.Common.Proxy.Recorder.TimeDuration duration = new VideoOS.Common.Proxy.Recorder.TimeDuration();
            duration.MicroSeconds = timeSpan.Ticks / 10;

            return duration;
        }

        /// <summary>
        /// Maps the WCF result enum to the API enum case by case. Any value outside the three
        /// listed cases falls back to UnspecifiedError.
        /// </summary>
        private static VideoOS.Shared.ServerAPI.SetCustomSettingResultType ConvertSetCustomSettingResultType(VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType type)
        {
            switch (type)
            {
                case VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.ModifiedError: return VideoOS.Shared.ServerAPI.SetCustomSettingResultType.ModifiedError;
                case VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.Success: return VideoOS.Shared.ServerAPI.SetCustomSettingResultType.Success;
                case VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.UnspecifiedError: return VideoOS.Shared.ServerAPI.SetCustomSettingResultType.UnspecifiedError;
            }
            return VideoOS.Shared.ServerAPI.SetCustomSettingResultType.UnspecifiedError;
        }

        /// <summary>
        /// Maps the four known view group save results one to one. Any other value becomes
        /// UnspecifiedError.
        /// </summary>
        private static VideoOS.Shared.ServerAPI.ViewGroupLoadSaveResult ConvertSetViewGroupDataResultType(VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType type)
        {
            switch (type)
            {
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.Success: return VideoOS.Shared.ServerAPI.ViewGroupLoadSaveResult.Success;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ModifiedError: return VideoOS.Shared.ServerAPI.ViewGroupLoadSaveResult.ModifiedError;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ReadOnlyError: return VideoOS.Shared.ServerAPI.ViewGroupLoadSaveResult.ReadOnlyError;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.UnspecifiedError: return VideoOS.Shared.ServerAPI.ViewGroupLoadSaveResult.UnspecifiedError;
            }
            return VideoOS.Shared.ServerAPI.ViewGroupLoadSaveResult.UnspecifiedError;
        }

        /// <summary>
        /// Converts the array element by element into a new array of the same length and order. An
        /// empty array gives an empty array, and a null array throws when Length is read.
        /// </summary>
        private static VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType[] ConvertMediaDeviceTypes(VideoOS.Shared.ServerAPI.MediaDeviceType[] types)
        {
            VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType[] retval = new VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                retval[i] = ConvertMediaDeviceType(types[i]);
            }
            return retval;
        }

        /// <summary>
        /// Any value other than Microphone or Speaker, including an unknown one, maps to Camera.
        /// </summary>
        private static VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType ConvertMediaDeviceType(VideoOS.Shared.ServerAPI.MediaDeviceType type)
        {
            switch (type)
            {
                case VideoOS.Shared.ServerAPI.MediaDeviceType.Camera: return VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType.Camera;
                case VideoOS.Shared.ServerAPI.MediaDeviceType.Microphone: return VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType.Microphone;
                case VideoOS.Shared.ServerAPI.MediaDeviceType.Speaker: return VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType.Speaker;
            }
            return VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType.Camera;
        }

        /// <summary>
        /// Wraps each service info through the ServiceInfo constructor, keeping length and order.
        /// </summary>
        private static VideoOS.Shared.ServerAPI.ServiceInfo[] ConvertServiceInfos(VideoOS.Shared.ServerAPI.Interface.ServerAPI.IServiceInfo[] serviceInfos)
        {
            VideoOS.Shared.ServerAPI.ServiceInfo[] retval = new VideoOS.Shared.ServerAPI.ServiceInfo[serviceInfos.Length];
            for (int i = 0; i < serviceInfos.Length; i++)
            {
                retval[i] = new VideoOS.Shared.ServerAPI.ServiceInfo(serviceInfos[i]);
            }
            return retval;
        }


        // ===================================================================
        // Server
        // ===================================================================

        ///<summary>
        /// Get version of the interface. 
        /// NOTE: Calling this method does not require a login.
        ///</summary>
        ///<return>The version number of the server API</return>
        public int GetServerVersion()
        {
            // Like every server call below, any exception is passed through HandleException, and
            // the mapped CommandAPI exception is thrown in place of the raw one.
            try
            {
                return _serverService.GetVersion();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get version profile and license of the server
        /// </summary>
        /// <returns>Version profile of type <see cref="ProductInfo"/></returns>
        public ProductInfo GetProductInfo()
        {
            try
            {
                // The raw product information from the server is wrapped in a new ProductInfo for
                // the caller.
                return new ProductInfo(_serverService.GetProductInfo());
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Returns an information container regarding the current version number of the smart client with the latest version number
        /// </summary>
        /// <returns>Information container of type ServerAPISmartClientVersion</returns>
        public ServerAPISmartClientVersion GetSmartClientVersion()
        {
            try
            {
                return new ServerAPISmartClientVersion(_serverService.GetSmartClientVersion());
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Returns an information container regarding the information of the system license
        /// </summary>
        /// <returns>Information container of type SystemLicenseInfo</returns>
        public SystemLicenseInfo GetSystemLicenseInfo()
        {
            try
            {
                return new SystemLicenseInfo(_serverService.GetSystemLicenseInfo());
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// returns a feature parameter value for a given feature name.
        /// </summary>
        /// <param name="featureName">name of a feature</param>
        /// <param name="parameterName">name of a parameter</param>
        /// <returns>Always null for CommandService</returns>
        public virtual string GetFeatureParameterValue (string featureName, string parameterName)
        {
            // Makes no server call and always returns null here. Because the method is virtual, a
            // subclass may override it to supply real values.
            return null;
        }

        /// <summary>
        /// Informs the server API which is the latest version of the smart client
        /// </summary>
        /// <param name="major">Major version number of smart client</param>
        /// <param name="minor">Minor version number of smart client</param>
        /// <param name="revision">Revision version number of smart client. Revision version number may not contain any dots ('.')</param>
        /// <returns>Information container of type ServerAPISmartClientVersion</returns>
        public ServerAPISmartClientVersion CheckSmartClientVersion(int major, int minor, string revision)
        {
            try
            {
                // The revision string goes to the server unchanged; the rule against dots in the
                // summary is not checked here.
                return new ServerAPISmartClientVersion(_serverService.CheckSmartClientVersion(major, minor, revision));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        ///<summary>
        /// Check if server is available for connection.
        ///</summary>
        /// <returns>True if online</returns>
        public bool IsOnline()
        {
            try
            {
                return _serverService.IsOnline();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        ///<summary>
        /// Perform authorization test for the current user.
        ///</summary>
        /// <param name="requestingUser">the user who starts the authorization process</param>
        /// <returns>The resultString from the Dual Authorization webservice answer</returns>
        public string Authorize(string requestingUser)
        {
            try
            {
                // The authorization action is always Login, and the server's result string is
                // returned unchanged.
                return _serverService.Authorize(requestingUser, AuthorizationActionType.Login);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// You can tell the SimpleCommandService which externally authorization ID to use when using
        /// the SimpleCommandService on a Management Server that is configured with multiple authorization.
        /// </summary>
        /// <param name="authorizationId">the authorization ID or null if no dual authorization is used</param>
        public void SetDualAuthorizationId(string authorizationId)
        {
            // Recorder clients pick up the id the next time they are looked up, because it is
            // copied into each client on every lookup.
            _serverService.DualAuthorizationId = authorizationId;
        }

        ///<summary>
        /// Log in using the previously configured user. Only needed for the first login if there is an expiration time.
        /// Each UI element that is in need of server authorization should also check if a relogin is needed (CheckReloginNeeded).
        ///</summary>
        /// <param name="instanceId"></param>
        /// <returns>Information related to the login, as an instance of the LoginResult class.</returns>
        public LoginResult Login(Guid instanceId)
        {
            // Synchronous login. It stores the instance id for later token renewal, sends any
            // token already held or an empty string, and passes the server's answer to
            // CompleteLogin. Failures are mapped through HandleException.
            try
            {
                // The id is stored before the server call, so the timer's relogin uses this id
                // even if this login fails.
                _loginInstanceId = instanceId;
                string token = "";
                // The null check and the token read happen under the same lock, so both see the
                // same _loginInfo.
                lock (_loginInfoLock)
                {
                    if (_loginInfo != null &&  !string.IsNullOrEmpty(_loginInfo.Token))
                        token = _loginInfo.Token;
                }
                var loginInfo = _serverService.Login(instanceId, token);

                return CompleteLogin(loginInfo);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        ///<summary>
        /// Log in using the previously configured user. Only needed for the first login if there is an expiration time.
        /// Each UI element that is in need of server authorization should also check if a relogin is needed (CheckReloginNeeded).
        ///</summary>
        /// <param name="instanceId"></param>
        /// <param name="asyncState">An object that the caller can use to store state, it is returned with the result.</param>
        public void AsyncLogin(Guid instanceId, Object asyncState)
        {
            // Starts a login without waiting; the result arrives in _serverService_LoginCompleted
            // with asyncState as UserState. Only a failure while starting the request is handled
            // here. The instance id is stored before the try, so a failed start still updates it
            // for the timer relogin.
            _loginInstanceId = instanceId;
            try
            {
                string token = "";
                lock (_loginInfoLock)
                {
                    if (_loginInfo != null && !string.IsNullOrEmpty(_loginInfo.Token))
                        token = _loginInfo.Token;
                }

                _serverService.LoginAsync(instanceId, token, asyncState);
            }
            catch (Exception ex)
            {
                // The special case applies only to a client that was already logged in. A first
                // login that fails always throws the mapped exception.
                if (_isloggedIn)
                {
                    SoapException soapEx = ex as SoapException;
                    if (soapEx != null)
                    {
                        CommandAPISoapException exception = DecodeSoapException(soapEx);
                        if (exception.ErrorNumber == (int)ErrorCode.InternalOutsideTimeProfile) //the client was logged in before --> must be forced logout
                        {
                            // A slave server does not restart. Instead the one-shot timer is
                            // rearmed to retry after _reloginIntervalSlaves milliseconds, or
                            // nothing is scheduled if the timer is null. Other servers raise the
                            // restart event with argument 0. In both cases the method returns
                            // without throwing.
                            if (IsSlaveServer)
                            {
                                if (_tokenExpireTimer != null)
                                    _tokenExpireTimer.Change(_reloginIntervalSlaves, Timeout.Infinite);
                            }
                            else
                                FireRestartEvent(0);
                            return;
                        }
                    }
                }
                throw HandleException(ex);
            }
        }

        ///<summary>
        /// Token expiration timer callback. Access token about to get expired - so try doing relogin to obtain new one.
        ///</summary>
        private void _tokenExpireTimer_Callback(object state)
        {
            // Runs when the token expiry timer fires. It reuses the last stored instance id and
            // passes ASYNC_RELOGIN_USERSTATE as the state, so the completion handler can tell a
            // renewal apart from a login a caller started.
            Trace.WriteLine("Login token about to expire. Performing relogin.");
            AsyncLogin(_loginInstanceId, ASYNC_RELOGIN_USERSTATE);
        }

        /// <summary>
        /// Completes an asynchronous login. Errors carried in the arguments are rethrown by
        /// ValidateAsyncResponse, and exceptions from CompleteLogin or FireAsyncResult also land in
        /// the same catch. For a caller's login, any failure is delivered through FireAsyncResult
        /// and not thrown. For a timer renewal, failures only reschedule the timer or raise a
        /// restart.
        /// </summary>
        private void _serverService_LoginCompleted(object sender, ILoginCompletedEventArgs e)
        {
            try
            {
                ValidateAsyncResponse(e);
                LoginResult result = CompleteLogin(e.Result);
                FireAsyncResult(result, e.UserState);
            }
            catch (Exception ex)
            {
                // The state is compared by string value, so any caller that passes a string equal
                // to ASYNC_RELOGIN_USERSTATE is treated as a renewal.
                if (e.UserState is string && ((string)e.UserState) == ASYNC_RELOGIN_USERSTATE)
                {
                    // The exception here is the raw error from the asynchronous call, so the SOAP
                    // check sees the original fault and not a mapped one.
                    SoapException soapEx = ex as SoapException;
                    if (soapEx != null)
                    {
                        CommandAPISoapException exception = DecodeSoapException(soapEx);
                        if (exception.ErrorNumber == (int)ErrorCode.InternalOutsideTimeProfile) //the client was logged in before --> must be forced logout
                        {
                            if (IsSlaveServer)
                            {
                                // The period of Timeout.Infinite makes the timer fire once. Each renewal decides
                                // afresh when the next attempt happens, and attempts never overlap
                                // through a periodic tick.
                                if (_tokenExpireTimer != null)
                                    _tokenExpireTimer.Change(_reloginIntervalSlaves, Timeout.Infinite);
                            }
                            else
                                FireRestartEvent(0);
                            return;
                        }
                    }

                    // The interval is in milliseconds, as Timer.Change takes it, and is shown in
                    // seconds; for example, 30000 is logged as 30. Every renewal failure other
                    // than the time-profile case retries after this interval.
                    Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Relogin failed. Waiting {0} seconds before retrying..", _reloginIntervalNoServer / 1000));
                    if (_tokenExpireTimer != null)
                        _tokenExpireTimer.Change(_reloginIntervalNoServer, Timeout.Infinite);
                }
                else
                {
                    // The mapped exception is delivered as the result object, so asynchronous
                    // callers must check whether the result they receive is an exception.
                    FireAsyncResult(HandleException(ex), e.UserState);
                }
            }
        }

    }
}
