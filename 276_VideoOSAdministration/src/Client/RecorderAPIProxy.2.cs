/*
 * Binds a web service client, RecorderCommandService, to one recorder and exposes its commands
 * with the login token filled in. The constructor derives the service URL from the recorder's
 * active service plus a path from settings; ReplaceCommandServiceUri can later swap the host and
 * port. Each command method reads the current token and forwards its arguments, converting PTZ
 * argument objects between the client's PtzArgs and the service's PTZArgs. The one asynchronous
 * command packs the caller's callback and state into the service's user state, and a static
 * completion handler unpacks them to report either the result or an error text.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.RecorderWebservice.Shared;
using VideoOS.Administration.Client;
using System.Linq;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// The recorder api proxy. This proxy is wrapping up an instance of a <see cref="RecorderCommandService"/>
    /// to bind it to a specific recorder by a wide set of constructors and methods.    
    /// </summary>
    public class RecorderAPIProxy
    {
        /// <summary>
        /// The single service client used by every command in this class.
        /// </summary>
        private RecorderCommandService recorderCommandService;

        /// <summary>
        /// Copied from the recorder at construction, so later changes to the Recorder object do not
        /// reach it.
        /// </summary>
        private Guid recorderId;

        /// <summary>
        /// Wraps the caller's callback and state in one object so both travel through the service's
        /// single userState slot and come back to the completion handler.
        /// </summary>
        private class AsyncStateRecorder
        {
            public Tuple<Action<string, Object>, Object> AsyncStateCaller { get; }

            public AsyncStateRecorder(Tuple<Action<string, Object>, Object> asyncStateCaller)
            {
                AsyncStateCaller = asyncStateCaller;
            }
        }

        #region Constructors & Destructors

        /// <summary>
        /// Constructor that binds the proxy to a recorder.
        /// The recorder`s <see cref="VideoOS.Common.Integration.Configuration.Recorder.Address"/> property is used to bind
        /// the <see cref="RecorderCommandService"/> instance to the web service address.
        /// </summary>
        /// <param name="recorder">The recorder that has to provide the http address</param>
        /// <exception cref="ArgumentNullException">Is thrown if <paramref name="recorder"/> is null.</exception>
        public RecorderAPIProxy(Recorder recorder)
        {
            if (recorder == null)
                throw new ArgumentNullException("recorder");

            // Only the recorder's ID and active service are read, and only here.
            recorderId = recorder.ID;
            recorderCommandService = new RecorderCommandService();
            // Subscribed once per proxy. The handler is static and all its data travels in the
            // user state, so it needs no instance reference when the call completes.
            recorderCommandService.SendDriverCommandWithResponseCompleted += new SendDriverCommandWithResponseCompletedEventHandler(RecorderService_SendDriverCommandWithResponseCompleted);

            // The web server URI is chosen by whether the current request counts as a public-user
            // request; BuildCommandServiceUrl then replaces its path.
            recorderCommandService.Url = BuildCommandServiceUrl(recorder.ActiveService.CalculateWebServerUri(StaticApp.App.ServerManager.IsPublicUserRequest));
        }

        /// <summary>
        /// The replace command service uri.
        /// Replaces the internal <see cref="RecorderCommandService"/> Uri by the uri given.
        /// This is a workaround to allow the proxy address to be set different of the one from the recorder configuration
        /// due to the recorder is behind a NAT router.
        /// </summary>
        /// <param name="recorderWebServerUri">The new recorder web server uri</param>
        public void ReplaceCommandServiceUri(Uri recorderWebServerUri)
        {
            // Null is rejected before the current Url is parsed, and that Url must be absolute for
            // new Uri to succeed.
            if (recorderWebServerUri == null)
                throw new ArgumentNullException("recorderWebServerUri");

            // Only the host and port change; the scheme, path and query of the current URL stay.
            // For a current URL on port 7563 and a new URI on port 80, the result uses the new
            // host and port 80 with the old scheme and path.
            UriBuilder builder =
                new UriBuilder(new Uri(recorderCommandService.Url));

            builder.Host = recorderWebServerUri.Host;
            builder.Port = recorderWebServerUri.Port;

            recorderCommandService.Url = builder.Uri.AbsoluteUri;
        }

        #endregion

        #region Additional Properties

        /// <summary>
        /// gets the Recorder Id
        /// </summary>
        public Guid RecorderId
        {
            get
            {
                return recorderId;
            }
        }

        /// <summary>
        /// Returns the login reference token to be used in the API calls
        /// </summary>
        public string Token
        {
            // Read at every call, so a token renewed in ConnectionManager is used by the next
            // command without rebuilding the proxy.
            get
            {
                return ConnectionManager.Instance.Token.Value;
            }
        }

        #endregion
        #region RecorderCommandService

        #region Helpers

        private string BuildCommandServiceUrl(Uri baseUri)
        {
            // Keeps the scheme, host and port of the base URI and replaces any path with the
            // RecorderAPI setting.
            UriBuilder builder = new UriBuilder(baseUri);
            builder.Path = Properties.Settings.Default.RecorderAPI;

            return builder.Uri.AbsoluteUri;
        }
        #endregion

        #region PTZ
        /// <summary>
        /// The ptz rectangle.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <param name="positionLeft">Position left.</param>
        /// <param name="positionTop">Position top.</param>
        /// <param name="positionRight">Position right.</param>
        /// <param name="positionBottom">Position bottom.</param>
        /// <param name="imageWidth">Image width.</param>
        /// <param name="imageHeight">Image height.</param>
        public void PtzRectangle(Guid deviceId, double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight)
        {
            // The service takes the image size first and the bottom edge before the right edge, so
            // the arguments are reordered from this method's signature. Keep this order when
            // editing.
            recorderCommandService.PTZRectangle(Token, deviceId, imageWidth, imageHeight, positionLeft, positionTop, positionBottom, positionRight);
        }

        /// <summary>
        /// The ptz center.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <param name="positionX">Position x.</param>
        /// <param name="positionY">Position y.</param>
        /// <param name="imageWidth">Image width.</param>
        /// <param name="imageHeight">Image height.</param>
        public void PtzCenter(Guid deviceId, double positionX, double positionY, double imageWidth, double imageHeight, double zoom)
        {
            // The image size again comes before the point, and the zoom value is passed through
            // unchanged.
            recorderCommandService.PTZCenter(Token, deviceId, imageWidth, imageHeight, positionX, positionY, zoom);
        }

        /// <summary>
        /// The ptz get absolute position.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <returns>The <see cref="PtzArgs"/>.</returns>
        public PtzArgs PtzGetAbsolutePosition(Guid deviceId)
        {
            // The service result is converted field by field into the client's PtzArgs.
            return ConvertPtzArgsFromService(recorderCommandService.PTZGetAbsolutePosition(Token, deviceId));
        }   

        /// <summary>
        /// The ptz move start.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <param name="ptzArguments">Ptz arguments.</param>
        public void PtzMoveStart(Guid deviceId, PtzArgs ptzArguments)
        {
            // The movement, speed and automatic lists are copied into service pairs before
            // sending.
            recorderCommandService.PTZMoveStart(Token, deviceId, ConvertPtzArgsToService(ptzArguments));
        }

        /// <summary>
        /// The ptz move absolute.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <param name="ptzArguments">Ptz arguments.</param>
        public void PtzMoveAbsolute(Guid deviceId, PtzArgs ptzArguments)
        {
            // Same conversion as PtzMoveStart; only the service method differs.
            recorderCommandService.PTZMoveAbsolute(Token, deviceId, ConvertPtzArgsToService(ptzArguments));
        }

        /// <summary>
        /// The ptz move home.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        public void PtzMoveHome(Guid deviceId)
        {
            recorderCommandService.PTZMoveHome(Token, deviceId);
        }

        /// <summary>
        /// The ptz move relative.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <param name="ptzArguments">Ptz arguments.</param>
        public void PtzMoveRelative(Guid deviceId, PtzArgs ptzArguments)
        {
            recorderCommandService.PTZMoveRelative(Token, deviceId, ConvertPtzArgsToService(ptzArguments));
        }

        /// <summary>
        /// The ptz move stop.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        public void PtzMoveStop(Guid deviceId)
        {
            recorderCommandService.PTZMoveStop(Token, deviceId);
        }

        /// <summary>
        /// The ptz activate patrolling schema.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <param name="patrollingSchemaId">Patrolling schema id.</param>
        public void PtzActivatePatrollingSchema(Guid deviceId, Guid patrollingSchemaId)
        {
            // patrollingSchemaId is forwarded as is; deactivation further down takes the same pair
            // of ids.
            recorderCommandService.PTZActivatePatrollingSchema(Token, deviceId, patrollingSchemaId);
        }

        /// <summary>
        /// The get ptz session info.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <returns>The <see cref="PtzSessionInfo"/>.</returns>
        public PtzSessionInfo GetPtzSessionInfo(Guid deviceId)
        {
            // Returned as the service type, without conversion.
            return recorderCommandService.PTZGetSessionInfo(Token, deviceId);
        }
        #endregion

        /// <summary>
        /// Gets a list of sequences
        /// </summary>
        /// <param name="deviceId">device id</param>
        /// <param name="sequenceType">sequence type id: see <see cref="SequenceType">sequence types</see></param>
        /// <param name="dateTimeMin">min time</param>
        /// <param name="dateTimeMax">max time</param>
        /// <param name="maxCount">max count allowed</param>
        /// <returns>sequence definitions array</returns>        
        public SequenceEntry[] SequencesGet(Guid deviceId, Guid sequenceType, DateTime dateTimeMin, DateTime dateTimeMax, int maxCount)
        {
            // The arguments pass straight through, with no range checks on the times or on
            // maxCount.
            return recorderCommandService.SequencesGet(Token, deviceId, sequenceType, dateTimeMin, dateTimeMax, maxCount);
        }

        /// <summary>
        /// Move the camera to the preset
        /// </summary>
        /// <param name="deviceId">camera id</param>
        /// <param name="presetName">preset name</param>
        public void PresetMoveTo(Guid deviceId, string presetName)
        {
            // presetName is sent exactly as given; no preset lookup happens here.
            recorderCommandService.PresetMoveTo(Token, deviceId, presetName);
        }

        /// <summary>
        /// Activate output
        /// </summary>
        /// <param name="deviceId">id of output</param>
        public void OutputActivate(Guid deviceId)
        {
            recorderCommandService.OutputActivate(Token, deviceId);
        }

        /// <summary>
        /// Deactivate output
        /// </summary>
        /// <param name="deviceId">id of output</param>
        public void OutputDeactivate(Guid deviceId)
        {
            recorderCommandService.OutputDeactivate(Token, deviceId);
        }

        /// <summary>
        /// Activate the operation once
        /// </summary>
        /// <param name="deviceId">device id  of output</param>
        /// <param name="duration">duration</param>
        public void OutputTrigger(Guid deviceId, TimeDuration duration)
        {
            // duration is passed in the service's TimeDuration form without conversion.
            recorderCommandService.OutputTrigger(Token, deviceId, duration);
        }

        /// <summary>
        /// get the image from the device. This will return the information as seen by the camera
        /// at the moment the request is done.
        /// </summary>
        /// <param name="deviceId">device id</param>
        /// <param name="maxWidth">max width of image</param>
        /// <param name="maxHeight">max height of image</param>
        /// <returns>Bitmap of live image</returns>        
        public Bitmap JpegGetLive(Guid deviceId, int maxWidth, int maxHeight)
        {
            // Returns null when the recorder sends no image bytes; otherwise Bitmap decodes the
            // bytes.
            JPEGData jpgData = recorderCommandService.JPEGGetLive(Token, deviceId, maxWidth, maxHeight);
            Bitmap bitmap = null;
            if (jpgData.Data != null && jpgData.Data.Count<byte>() > 0)
            {
                // The MemoryStream is not disposed, because a Bitmap built from a stream needs
                // that stream open for as long as the bitmap is used.
                MemoryStream ms = new MemoryStream(jpgData.Data);

                bitmap = new Bitmap(ms);
            }

            return bitmap;
        }

        /// <summary>
        /// Start or Stop live data stream to connection
        /// </summary>
        /// <param name="clientId">id of client owning the connection</param>
        /// <param name="controlId">id of control requesting the live stream</param>
        /// <param name="devices">array of devices subject of the command</param>
        public void ControlLiveStream(Guid clientId, Guid controlId, LiveStreamDevice[] devices)
        {
            // The stream is selected by clientId and controlId. This call only sends the request
            // and returns no status.
            recorderCommandService.ControlLiveStream(Token, clientId, controlId, devices);
        }

        /// <summary>
        /// Gets a list of sequences around a camera
        /// </summary>
        /// <param name="deviceId">device id</param>
        /// <param name="sequenceType">sequence type id: see <see cref="SequenceType">sequence types</see></param>
        /// <param name="centerTime">center around this time</param>
        /// <param name="maxTimeBefore">timespan before</param>
        /// <param name="maxCountBefore">count allowed before</param>
        /// <param name="maxTimeAfter">timespan after</param>
        /// <param name="maxCountAfter">count allowed after</param>
        /// <returns>sequence definitions array</returns>        
        public SequenceEntry[] SequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter)
        {
            // The before and after limits are passed separately, so the window around centerTime
            // can be asymmetric.
            return recorderCommandService.SequencesGetAroundWithSpan(Token, deviceId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }
        #endregion

        #region PTZ
        /// <summary>
        /// The ptz deactivate patrolling schema.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <param name="patrollingSchemaId">Patrolling schema id.</param>
        public void PtzDeactivatePatrollingSchema(Guid deviceId, Guid patrollingSchemaId)
        {
            recorderCommandService.PTZDeactivatePatrollingSchema(Token, deviceId, patrollingSchemaId);
        }
        #endregion

        /// <summary>
        /// send a command to driver
        /// </summary>
        /// <param name="deviceId">device id</param>
        /// <param name="command">command;;;parameter; is command and parameters separated by ;;;</param>
        public void SendDriverCommand(Guid deviceId, string command)
        {
            // Returns no response text; SendDriverCommandWithResponseAsync is the variant that
            // delivers one.
            recorderCommandService.SendDriverCommand(Token, deviceId, command);
        }

        /// <summary>
        /// Send a command to driver and get a response back asynchronously.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="command">The command to be sent.</param>
        /// <param name="parameter">Command parameter.</param>
        /// <param name="userState">This value will be provided unchanged when the method returns.</param>
        /// <param name="responseAction">The response action.</param>
        public void SendDriverCommandWithResponseAsync(Guid deviceId, string command, string parameter, Object userState, Action<string,Object> responseAction)
        {
            // responseAction is later called from the completion handler below with either the
            // response text or an ERROR-prefixed message, together with userState unchanged.
            recorderCommandService.SendDriverCommandWithResponseAsync(Token, deviceId, command, parameter, new AsyncStateRecorder(new Tuple<Action<string, Object>, Object>(responseAction, userState)));
        }



        private static void RecorderService_SendDriverCommandWithResponseCompleted(object sender, SendDriverCommandWithResponseCompletedEventArgs e)
        {
            // UserState is an AsyncStateRecorder here because SendDriverCommandWithResponseAsync
            // is the only place in this class that starts this operation on the private service
            // client.
            Tuple<Action<string, Object>, Object> asyncStateCaller = ((e as System.ComponentModel.AsyncCompletedEventArgs).UserState as AsyncStateRecorder).AsyncStateCaller;
            if ((e as System.ComponentModel.AsyncCompletedEventArgs).Error != null)
            {
                // Errors reach the same callback as text that starts with "ERROR: " followed by
                // the exception message, so callers tell failure from success by that prefix.
                asyncStateCaller.Item1(@"ERROR: " + (e as System.ComponentModel.AsyncCompletedEventArgs).Error.Message, asyncStateCaller.Item2);
            }
            else
            {
                // Result is read only when there was no error.
                asyncStateCaller.Item1((e as SendDriverCommandWithResponseCompletedEventArgs).Result, asyncStateCaller.Item2);
            }
        }

#region Converters for Psv <-> Soap
        /// <summary>
        /// Each list is copied pair by pair into service pairs. An empty list yields an empty array
        /// rather than null, so the service always receives all three arrays.
        /// </summary>
        private static PTZArgs ConvertPtzArgsToService(PtzArgs ptzArgs)
        {
            PTZArgs args = new PTZArgs();

            ArrayList movement = new ArrayList();
            // Only Name and Value are copied from each pair.
            foreach(PtzPairDouble pair in ptzArgs.GetMovementList())
            {
                PTZPairDouble theArg = new PTZPairDouble();
                theArg.name = pair.Name;
                theArg.value = pair.Value;
                movement.Add(theArg);
            }
            // ToArray with a type produces a typed PTZPairDouble array, which the cast then
            // accepts.
            args.movement = (PTZPairDouble[]) movement.ToArray(typeof(PTZPairDouble));

            ArrayList speed = new ArrayList();
            foreach (PtzPairDouble pair in ptzArgs.GetSpeedList())
            {
                PTZPairDouble theArg = new PTZPairDouble();
                theArg.name = pair.Name;
                theArg.value = pair.Value;
                speed.Add(theArg);
            }
            args.speed = (PTZPairDouble[])speed.ToArray(typeof(PTZPairDouble));

            ArrayList automatic = new ArrayList();
            foreach (PtzPairBoolean pair in ptzArgs.GetAutomaticList())
            {
                PTZPairBoolean theArg = new PTZPairBoolean();
                theArg.name = pair.Name;
                theArg.value = pair.Value;
                automatic.Add(theArg);
            }
            args.automatic = (PTZPairBoolean[])automatic.ToArray(typeof(PTZPairBoolean));
            return args;
        }

        /// <summary>
        /// Arrays the service left null are skipped, so a missing list leaves nothing set for that
        /// category.
        /// </summary>
        private static PtzArgs ConvertPtzArgsFromService(PTZArgs ptzArgs)
        {
            PtzArgs newPtzArgs = new PtzArgs();

            if (ptzArgs.movement != null)
            {
                foreach (PTZPairDouble pair in ptzArgs.movement)
                {
                    // Each pair is applied through its setter by name; the value is cast to double
                    // here and to bool for automatic pairs.
                    newPtzArgs.SetMovement(pair.name, (double)pair.value);
                }
            }

            if (ptzArgs.speed != null)
            {
                foreach (PTZPairDouble pair in ptzArgs.speed)
                {
                    newPtzArgs.SetSpeed(pair.name, (double)pair.value);
                }
            }

            if (ptzArgs.automatic != null)
            {
                foreach (PTZPairBoolean pair in ptzArgs.automatic)
                {
                    newPtzArgs.SetAuto(pair.name, (bool)pair.value);
                }
            }

            return newPtzArgs;
        }
#endregion
    }
}
