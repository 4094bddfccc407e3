using System;
using System.Drawing;
using System.IO;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.RecorderWebservice.Shared;
using PtzSessionInfo = VideoOS.RecorderWebservice.Shared.PtzSessionInfo;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// The RecorderApiProxy provides access to the recorder server API methods to
    /// invoke recording server methods from the drivers used on the Management Client.
    /// </summary>
    /// <remarks>
    /// An instance of RecorderApiProxy is exposed to the driver code as a static property: 
    /// <code>VideoOS.Common.Integration.ManagementClientHook.RecorderApiProxy</code>.
    /// Method invocations are done using one user: The logged in user for the running Management Client.
    /// </remarks>
    public class RecorderApiProxy
    {
        private VideoOS.RecorderWebservice.Shared.RecorderCommandService recorderCommandService;
        private Guid recorderId;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderApiProxy" /> class.
        /// </summary>
        /// <param name="recorder"> The recording server to invoke.</param>
        /// <exception cref="ArgumentNullException">recorder</exception>
        public RecorderApiProxy(Recorder recorder)
        {
            if (null == recorder)
                throw new ArgumentNullException("recorder");

            recorderId = recorder.ID;
            recorderCommandService = new RecorderCommandService();
            recorderCommandService.SendDriverCommandWithResponseCompleted += RecorderService_SendDriverCommandWithResponseCompleted;
            // The command URL is the recorder web server address with its path replaced by the
            // configured RecorderAPI path.
            recorderCommandService.Url = BuildCommandServiceUrl(recorder.ActiveService.CalculateWebServerUri(StaticApp.App.ServerManager.IsPublicUserRequest));
        }

        /// <summary>
        /// Replaces the URI used when making command service data requests to recording server with this local cache. 
        /// Looking up the configured recording server URI is an expensive operation.
        /// </summary>
        /// <param name="recorderWebserverUri">The recording server webserver URI to use for command service data requests.</param>
        /// <exception cref="System.ArgumentNullException">recorderWebserverUri</exception>
        public void ReplaceCommandServiceUri(Uri recorderWebserverUri)
        {
            if (null == recorderWebserverUri)
            {
                throw new ArgumentNullException("recorderWebserverUri");
            }

            // Only scheme, host and port change; the command service path built in the constructor
            // is kept.
            UriBuilder customRecorderCommandServiceUriBuilder = new UriBuilder(new Uri(recorderCommandService.Url));
            customRecorderCommandServiceUriBuilder.Scheme = recorderWebserverUri.Scheme;
            customRecorderCommandServiceUriBuilder.Host = recorderWebserverUri.Host;
            customRecorderCommandServiceUriBuilder.Port = recorderWebserverUri.Port;
            recorderCommandService.Url = customRecorderCommandServiceUriBuilder.Uri.AbsoluteUri;
        }

        /// <summary>
        /// The Guid of the recording server this instance is proxies.
        /// </summary>
        /// <value>The Guid for the recording server.</value>
        public Guid RecorderId
        {
            get { return recorderId; }
        }

        /// <summary>
        /// The token for the logged in session with the SMS.
        /// </summary>
        /// <value>The token.</value>
        public string Token
        {
            get
            {
                // Read on each call so every request carries the current token rather than one
                // cached at construction.
                return ConnectionManager.Instance.Token.Value;
            }
        }

        private static string BuildCommandServiceUrl(Uri baseUri)
        {
            var builder = new UriBuilder(baseUri);
            builder.Path = Properties.Settings.Default.RecorderAPI;
            return builder.Uri.AbsoluteUri;
        }

        /// <summary>
        /// Variant of PTZRectangle that takes Double values rather than Int32 values for the positions.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="positionLeft">The position left.</param>
        /// <param name="positionTop">The position top.</param>
        /// <param name="positionRight">The position right.</param>
        /// <param name="positionBottom">The position bottom.</param>
        /// <param name="imageWidth">Width of the image.</param>
        /// <param name="imageHeight">Height of the image.</param>
        public void PtzRectangle(Guid deviceId, Double positionLeft, double positionTop,
            double positionRight, double positionBottom, double imageWidth,
            double imageHeight)
        {
            // Argument order differs from this method's signature: image size comes first and
            // bottom precedes right, so keep this mapping when editing either side.
            recorderCommandService.PTZRectangle(Token, deviceId, imageWidth, imageHeight, positionLeft, positionTop, positionBottom, positionRight);
        }

        /// <summary>
        /// Variant of PTZCenter that takes Double values rather than Int32 values for the positions.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="positionX">The position X.</param>
        /// <param name="positionY">The position Y.</param>
        /// <param name="imageWidth">Width of the image.</param>
        /// <param name="imageHeight">Height of the image.</param>
        /// <param name="zoom">The zoom.</param>
        public void PtzCenter(Guid deviceId, double positionX, double positionY, double imageWidth, double imageHeight, double zoom)
        {
            recorderCommandService.PTZCenter(Token, deviceId, imageWidth, imageHeight, positionX, positionY, zoom);
        }

        /// <summary>
        /// Get the absolute PTZ position.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public PtzArgs PtzGetAbsolutePosition(Guid deviceId)
        {
            // Null movement, speed or automatic arrays in the service reply become empty lists
            // rather than an error.
            return ConvertPtzArgsFromService(recorderCommandService.PTZGetAbsolutePosition(Token, deviceId));
        }

        /// <summary>
        /// Start moving the PTZ-device. Moves against the current absolute position.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="ptzArguments">The PTZ arguments.</param>
        public void PtzMoveStart(Guid deviceId, PtzArgs ptzArguments)
        {
            recorderCommandService.PTZMoveStart(Token, deviceId, ConvertPtzArgsToService(ptzArguments));
        }

        /// <summary>
        /// Moves to the specified absolute position.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="ptzArguments">The PTZ arguments.</param>
        public void PtzMoveAbsolute(Guid deviceId, PtzArgs ptzArguments)
        {
            recorderCommandService.PTZMoveAbsolute(Token, deviceId, ConvertPtzArgsToService(ptzArguments));
        }

        /// <summary>
        /// Moves to the home position of the PTZ camera, if possible.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        public void PtzMoveHome(Guid deviceId)
        {
            recorderCommandService.PTZMoveHome(Token, deviceId);
        }

        /// <summary>
        /// Moves relative the current position of the PTZ. Note, that the position for non MoveTo PTZ-devices often ends being unknown (e.g. for auxiliary movement).
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="ptzArguments">The PTZ arguments.</param>
        public void PtzMoveRelative(Guid deviceId, PtzArgs ptzArguments)
        {
            recorderCommandService.PTZMoveRelative(Token, deviceId, ConvertPtzArgsToService(ptzArguments));
        }

        /// <summary>
        /// Stop moving the PTZ-device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        public void PtzMoveStop(Guid deviceId)
        {
            recorderCommandService.PTZMoveStop(Token, deviceId);
        }

        /// <summary>
        /// Activates a patrolling schema.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="patrollingSchemaId">The patrolling schema id.</param>
        public void PtzActivatePatrollingSchema(Guid deviceId, Guid patrollingSchemaId)
        {
            recorderCommandService.PTZActivatePatrollingSchema(Token, deviceId, patrollingSchemaId);
        }

        /// <summary>
        /// Gets a PtzSession instance.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public PtzSessionInfo GetPtzSessionInfo(Guid deviceId)
        {
            return recorderCommandService.PTZGetSessionInfo(Token, deviceId);
        }

        /// <summary>
        /// Gets a sequence based on device and sequence type.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="sequenceType">Sequence type to get.</param>
        /// <param name="dateTimeMin">The earliest datetime.</param>
        /// <param name="dateTimeMax">The latest datetime.</param>
        /// <param name="maxCount">The maximum number of entries to find.</param>
        /// <returns></returns>
        public SequenceEntry[] SequencesGet(Guid deviceId, Guid sequenceType, DateTime dateTimeMin, DateTime dateTimeMax, int maxCount)
        {
            return recorderCommandService.SequencesGet(Token, deviceId, sequenceType, dateTimeMin, dateTimeMax, maxCount);
        }

        /// <summary>
        /// Move to PTZ preset by name.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="presetName">Name of the preset.</param>
        public void PresetMoveTo(Guid deviceId, string presetName)
        {
            recorderCommandService.PresetMoveTo(Token, deviceId, presetName);
        }

        /// <summary>
        /// Activate an output.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        public void OutputActivate(Guid deviceId)
        {
            recorderCommandService.OutputActivate(Token, deviceId);
        }

        /// <summary>
        /// Deactivate an output.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        public void OutputDeactivate(Guid deviceId)
        {
            recorderCommandService.OutputDeactivate(Token, deviceId);
        }

        /// <summary>
        /// Activates an output for a specified timespan.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="duration">The duration.</param>
        public void OutputTrigger(Guid deviceId, TimeDuration duration)
        {
            recorderCommandService.OutputTrigger(Token, deviceId, duration);
        }

        /// <summary>
        /// Gets a live Jpeg image in the specified maxWidth and maxHeight.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="maxWidth">Maximum width of the bitmap.</param>
        /// <param name="maxHeight">Maximum height of the bitmap.</param>
        /// <returns></returns>
        public Bitmap JpegGetLive(Guid deviceId, int maxWidth, int maxHeight)
        {
            JPEGData data = recorderCommandService.JPEGGetLive(Token, deviceId, maxWidth, maxHeight);
            Bitmap bmp = null;
            // An empty or missing image payload yields null instead of throwing; the returned
            // bitmap keeps reading the memory stream, which is never disposed here.
            if (data.Data != null && data.Data.Count() > 0)
            {
                bmp = new Bitmap(new MemoryStream(data.Data));
            }
            return bmp;
        }

        /// <summary>
        /// Gets a sequence specified by device, sequence type, center time, and the time and count spans before and after.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="sequenceType">Type of the sequence.</param>
        /// <param name="centerTime">The center time.</param>
        /// <param name="maxTimeBefore">The max time duration before center time.</param>
        /// <param name="maxCountBefore">The maximum number of entries to find before center time.</param>
        /// <param name="maxTimeAfter">The max time duration after center time.</param>
        /// <param name="maxCountAfter">The maximum number of entries to find after center time.</param>
        /// <returns></returns>
        public SequenceEntry[] SequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime,
            TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter)
        {
            return recorderCommandService.SequencesGetAroundWithSpan(Token, deviceId, sequenceType, centerTime, 
                maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }

        /// <summary>
        /// Deactivates a patrolling schema.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="patrollingSchemaId">The patrolling schema id.</param>
        public void PtzDeactivatePatrollingSchema(Guid deviceId, Guid patrollingSchemaId)
        {
            recorderCommandService.PTZDeactivatePatrollingSchema(Token, deviceId, patrollingSchemaId);
        }

        /// <summary>
        /// Sends command to driver. See drivers documentation for implemented handling of commands.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="command">The command.</param>
        public void SendDriverCommand(Guid deviceId, string command)
        {
            recorderCommandService.SendDriverCommand(Token, deviceId, command);
        }

        /// <summary>
        /// Carries the caller's callback and user state through the service's async call so the
        /// shared completion handler can route the reply.
        /// </summary>
        private class AsyncStateRecorder
        {
            public AsyncStateRecorder(Tuple<Action<string, object>, object> asyncStateCaller)
            {
                AsyncStateCaller = asyncStateCaller;
            }
            public Tuple<Action<string, object>, object> AsyncStateCaller { get; }
        }

        /// <summary>
        /// Sends command to driver. See drivers documentation for implemented handling of commands.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="command">The command.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="responseAction">The action invoked on response from the driver.</param>
        public void SendDriverCommandWithResponseAsync(Guid deviceId, string command, string parameter, object userState, Action<string, object> responseAction)
        {
            // The completion handler was attached once in the constructor; the callback runs from
            // that handler, on whatever thread the service raises the event.
            recorderCommandService.SendDriverCommandWithResponseAsync(Token, deviceId, command, parameter, 
                new AsyncStateRecorder(new Tuple<Action<string, object>, object>(responseAction, userState)));
        }

        private static void RecorderService_SendDriverCommandWithResponseCompleted(object sender, SendDriverCommandWithResponseCompletedEventArgs e)
        {
            // Assumes every completion comes from SendDriverCommandWithResponseAsync; any other
            // user state makes this null and the next line throws.
            var userState = e.UserState as AsyncStateRecorder;
            var responseText = userState.AsyncStateCaller;
            if (e.Error != null)
            {
                // Errors already prefixed "ERROR:" pass through; others are reformatted as "ERROR:
                // <HResult>: <Message>" so callers see one error shape.
                if (e.Error.Message != null && e.Error.Message.StartsWith("ERROR:"))
                {
                    responseText.Item1(e.Error.Message, responseText.Item2);
                    return;
                }
                responseText.Item1(FormattableString.Invariant($"ERROR: {e.Error.HResult}: {e.Error.Message}"), responseText.Item2);
                return;
            }

            responseText.Item1(e.Result, responseText.Item2);
        }

        private static PTZArgs ConvertPtzArgsToService(PtzArgs ptzArgs)
        {
            // Copies each name/value pair into the service array types; order of each list is
            // kept.
            PTZArgs ptzService = new PTZArgs();
            System.Collections.ArrayList a = new System.Collections.ArrayList();
            foreach (PtzPairDouble p in ptzArgs.GetMovementList())
            {
                PTZPairDouble pp = new PTZPairDouble();
                pp.name = p.Name;
                pp.value = p.Value;
                a.Add(pp);
            }
            ptzService.movement = (PTZPairDouble[])a.ToArray(typeof(PTZPairDouble));

            System.Collections.ArrayList a2 = new System.Collections.ArrayList();
            foreach (PtzPairDouble p in ptzArgs.GetSpeedList())
            {
                PTZPairDouble pp = new PTZPairDouble();
                pp.name = p.Name;
                pp.value = p.Value;
                a2.Add(pp);
            }
            ptzService.speed = (PTZPairDouble[])a2.ToArray(typeof(PTZPairDouble));

            System.Collections.ArrayList a3 = new System.Collections.ArrayList();
            foreach (PtzPairBoolean p in ptzArgs.GetAutomaticList())
            {
                PTZPairBoolean pp = new PTZPairBoolean();
                pp.name = p.Name;
                pp.value = p.Value;
                a3.Add(pp);
            }
            ptzService.automatic = (PTZPairBoolean[])a3.ToArray(typeof(PTZPairBoolean));

            return ptzService;
        }

        private static PtzArgs ConvertPtzArgsFromService(PTZArgs ptzArgs)
        {
            PtzArgs ptz = new PtzArgs();
            if (ptzArgs.movement != null)
            {
                foreach (PTZPairDouble d in ptzArgs.movement)
                {
                    ptz.SetMovement(d.name, d.value);
                }
            }
            if (ptzArgs.speed != null)
            {
                foreach (PTZPairDouble d in ptzArgs.speed)
                {
                    ptz.SetSpeed(d.name, d.value);
                }
            }
            if (ptzArgs.automatic != null)
            {
                foreach (PTZPairBoolean b in ptzArgs.automatic)
                {
                    ptz.SetAuto(b.name, b.value);
                }
            }
            return ptz;
        }
    }
}
