/*
 * Wraps each command of a SOAP web service as a method that packs the token, device id and
 * arguments into an object array and hands it to the inherited Invoke, which serializes them as
 * document-style elements named after the method's parameters. Returned values come back as
 * element 0 of the results array and are cast to the declared type. Only the driver command with
 * response also has an asynchronous path: the Async method registers a cached callback,
 * InvokeAsync runs the request, and the callback wraps the outcome into event args and raises the
 * completed event. The endpoint is the inherited Url, which nothing here sets, so callers must set
 * it before the first call.
 */
namespace VideoOS.RecorderWebservice.Shared
{
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// Client of the recording server's command service (RecorderCommandService.asmx, namespace
    /// http://videoos.net/2/MeltaLioCSRecorderCommand): PTZ, presets, outputs, sequences, live JPEG and
    /// driver commands. Each call is a SOAP document request carrying the caller's token; the
    /// recording server (221) names the parameters read here.
    /// </summary>
    [WebServiceBinding(Name = "RecorderCommandServiceSoap", Namespace = Ns)]
    [DesignerCategory("code")]
    public class RecorderCommandService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Serves as both the SOAP action prefix and the request and response namespace, and it
        /// must equal the XmlType namespace on the data types, or the server and this client will
        /// not match each other's elements.
        /// </summary>
        private const string Ns = "http://videoos.net/2/MeltaLioCSRecorderCommand";

        /// <summary>
        /// Created on the first asynchronous call and reused by every later one, so each call does
        /// not allocate a new delegate.
        /// </summary>
        private System.Threading.SendOrPostCallback sendDriverCommandWithResponseOperationCompleted;

        /// <summary>
        /// Raised once for each SendDriverCommandWithResponseAsync call, through the
        /// synchronization context that InvokeAsync captured when the call was made.
        /// </summary>
        public event SendDriverCommandWithResponseCompletedEventHandler SendDriverCommandWithResponseCompleted;

        /// <summary>
        /// Invoke maps the array onto this method's parameters by position, so the array order must
        /// follow the signature; here that order is left, top, bottom, right, not left, top, right,
        /// bottom.
        /// </summary>
        [SoapDocumentMethod(Ns + "/PTZRectangle", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZRectangle(string token, Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right)
        {
            Invoke("PTZRectangle", new object[] { token, deviceId, refWidth, refHeight, left, top, bottom, right });
        }

        [SoapDocumentMethod(Ns + "/PTZCenter", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZCenter(string token, Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom)
        {
            Invoke("PTZCenter", new object[] { token, deviceId, refWidth, refHeight, centerX, centerY, zoom });
        }

        [SoapDocumentMethod(Ns + "/PTZGetAbsolutePosition", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public PTZArgs PTZGetAbsolutePosition(string token, Guid deviceId)
        {
            // Invoke returns the return value first in its results array, so element 0 holds the
            // PTZArgs the server sent.
            return (PTZArgs)Invoke("PTZGetAbsolutePosition", new object[] { token, deviceId })[0];
        }

        [SoapDocumentMethod(Ns + "/PTZMoveStart", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZMoveStart(string token, Guid deviceId, PTZArgs ptzArgs)
        {
            // PTZMoveStart, PTZMoveAbsolute and PTZMoveRelative send the same three arguments;
            // only the SOAP action and the element name of the request differ.
            Invoke("PTZMoveStart", new object[] { token, deviceId, ptzArgs });
        }

        [SoapDocumentMethod(Ns + "/PTZMoveAbsolute", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZMoveAbsolute(string token, Guid deviceId, PTZArgs ptzArgs)
        {
            Invoke("PTZMoveAbsolute", new object[] { token, deviceId, ptzArgs });
        }

        [SoapDocumentMethod(Ns + "/PTZMoveRelative", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZMoveRelative(string token, Guid deviceId, PTZArgs ptzArgs)
        {
            Invoke("PTZMoveRelative", new object[] { token, deviceId, ptzArgs });
        }

        [SoapDocumentMethod(Ns + "/PTZMoveHome", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZMoveHome(string token, Guid deviceId)
        {
            Invoke("PTZMoveHome", new object[] { token, deviceId });
        }

        [SoapDocumentMethod(Ns + "/PTZMoveStop", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZMoveStop(string token, Guid deviceId)
        {
            Invoke("PTZMoveStop", new object[] { token, deviceId });
        }

        [SoapDocumentMethod(Ns + "/PTZActivatePatrollingSchema", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZActivatePatrollingSchema(string token, Guid deviceId, Guid patrollingSchemaId)
        {
            // Activation and deactivation take the same arguments, so only the method name chooses
            // which one the server performs.
            Invoke("PTZActivatePatrollingSchema", new object[] { token, deviceId, patrollingSchemaId });
        }

        [SoapDocumentMethod(Ns + "/PTZDeactivatePatrollingSchema", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZDeactivatePatrollingSchema(string token, Guid deviceId, Guid patrollingSchemaId)
        {
            Invoke("PTZDeactivatePatrollingSchema", new object[] { token, deviceId, patrollingSchemaId });
        }

        [SoapDocumentMethod(Ns + "/PTZGetSessionInfo", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public PtzSessionInfo PTZGetSessionInfo(string token, Guid deviceId)
        {
            return (PtzSessionInfo)Invoke("PTZGetSessionInfo", new object[] { token, deviceId })[0];
        }

        [SoapDocumentMethod(Ns + "/PresetMoveTo", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PresetMoveTo(string token, Guid deviceId, string presetName)
        {
            // The preset is chosen by its name, and the string is sent unchanged.
            Invoke("PresetMoveTo", new object[] { token, deviceId, presetName });
        }

        [SoapDocumentMethod(Ns + "/OutputActivate", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void OutputActivate(string token, Guid deviceId)
        {
            Invoke("OutputActivate", new object[] { token, deviceId });
        }

        [SoapDocumentMethod(Ns + "/OutputDeactivate", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void OutputDeactivate(string token, Guid deviceId)
        {
            Invoke("OutputDeactivate", new object[] { token, deviceId });
        }

        [SoapDocumentMethod(Ns + "/OutputTrigger", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void OutputTrigger(string token, Guid deviceId, TimeDuration duration)
        {
            // The duration is sent as microseconds inside a TimeDuration, so a two-second pulse is
            // a MicroSeconds value of 2,000,000.
            Invoke("OutputTrigger", new object[] { token, deviceId, duration });
        }

        [SoapDocumentMethod(Ns + "/SequencesGet", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public SequenceEntry[] SequencesGet(string token, Guid deviceId, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount)
        {
            return (SequenceEntry[])Invoke("SequencesGet", new object[] { token, deviceId, sequenceType, minTime, maxTime, maxCount })[0];
        }

        [SoapDocumentMethod(Ns + "/SequencesGetAroundWithSpan", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public SequenceEntry[] SequencesGetAroundWithSpan(string token, Guid deviceId, Guid sequenceType, DateTime centerTime,
            TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter)
        {
            // The limits before and after the center time are separate, so each side has its own
            // time span and its own count.
            return (SequenceEntry[])Invoke("SequencesGetAroundWithSpan", new object[] { token, deviceId, sequenceType, centerTime,
                maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter })[0];
        }

        [SoapDocumentMethod(Ns + "/JPEGGetLive", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public JPEGData JPEGGetLive(string token, Guid deviceId, int maxWidth, int maxHeight)
        {
            // The size limits are passed through as given; this method neither checks nor scales
            // them.
            return (JPEGData)Invoke("JPEGGetLive", new object[] { token, deviceId, maxWidth, maxHeight })[0];
        }

        [SoapDocumentMethod(Ns + "/SendDriverCommand", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void SendDriverCommand(string token, Guid deviceId, string command)
        {
            Invoke("SendDriverCommand", new object[] { token, deviceId, command });
        }

        [SoapDocumentMethod(Ns + "/SendDriverCommandWithResponse", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string SendDriverCommandWithResponse(string token, Guid deviceId, string command, string parameter)
        {
            return (string)Invoke("SendDriverCommandWithResponse", new object[] { token, deviceId, command, parameter })[0];
        }

        /// <summary>
        /// Sends the driver command on a worker of the protocol; SendDriverCommandWithResponseCompleted
        /// carries the driver's answer or the error, with the given user state.
        /// </summary>
        public void SendDriverCommandWithResponseAsync(string token, Guid deviceId, string command, string parameter, object userState)
        {
            // The delegate field is filled only when it is still null, so later calls reuse the
            // same callback.
            if (sendDriverCommandWithResponseOperationCompleted == null)
            {
                sendDriverCommandWithResponseOperationCompleted = OnSendDriverCommandWithResponseOperationCompleted;
            }
            // InvokeAsync returns at once, and the base class rejects a non-null userState that is
            // still in use by a pending call, so overlapping calls need distinct state objects.
            InvokeAsync("SendDriverCommandWithResponse", new object[] { token, deviceId, command, parameter },
                sendDriverCommandWithResponseOperationCompleted, userState);
        }

        private void OnSendDriverCommandWithResponseOperationCompleted(object arg)
        {
            // The base class always passes its own InvokeCompletedEventArgs here; its results,
            // error, cancel flag and state are copied over unchanged.
            var invokeArgs = (InvokeCompletedEventArgs)arg;
            // When no handler is subscribed, the driver's answer and any error are dropped without
            // notice.
            SendDriverCommandWithResponseCompleted?.Invoke(this, new SendDriverCommandWithResponseCompletedEventArgs(
                invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    public delegate void SendDriverCommandWithResponseCompletedEventHandler(object sender, SendDriverCommandWithResponseCompletedEventArgs e);

    public class SendDriverCommandWithResponseCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// The raw results array from the base class; it can be unusable when the call failed, so
        /// it is read only through Result.
        /// </summary>
        private readonly object[] results;

        internal SendDriverCommandWithResponseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                // Throws before the array is touched: the stored error is rethrown wrapped in a
                // TargetInvocationException, and a cancelled call raises
                // InvalidOperationException.
                RaiseExceptionIfNecessary();
                // Element 0 is the string returned by SendDriverCommandWithResponse.
                return (string)results[0];
            }
        }
    }
}
