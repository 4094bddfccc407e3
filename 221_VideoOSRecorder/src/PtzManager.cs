/*
 * Fronts every PTZ operation of the recorder and hands each one to a per-device controller kept in
 * a shared data holder. Most movement methods wrap their arguments in a request object and pass it
 * through ExecutePtzRequest; patrolling, session and lock methods call the controller directly.
 * Device start, stop and removal events from the environment's device provider keep existing
 * controllers in step with the hardware, while patrolling schemas from a full configuration or a
 * diffgram are stored in the same holder. Manual session start and stop are turned into rule
 * trigger events, and stopping also raises ManualSessionStopping.
 */
using Microsoft.Extensions.Logging;
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Utility;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.Interfaces.Scheduler;
using IScheduler = VideoOS.Common.Interfaces.Scheduler.IScheduler;
using ISchedulable = VideoOS.Common.Interfaces.Scheduler.ISchedulable;
using VideoOS.Common.Telemetry;
using VideoOS.Management.Common;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder
{
    /// <summary>
    /// A manager handling ptz drivers divided in devices and thier commands.
    /// Every request is yanked into the ScheduledTaskQueue, so devices are handled syncronized.
    /// Moreover ptz drivers per device are handled rotating between each requesting identity.
    /// 
    /// Ptz operations may throw exceptions.
    /// </summary>
    internal sealed class PtzManager : IPtzProvider, IPtzProviderInfo, IPtzExtensionProvider
    {
        /// <summary>
        /// Internal Rule Event triggered when a manual ptz session started
        /// </summary>
        public static readonly Guid PtzManualSessionStartedEventID = BuiltInEventTypes.EventIDs.PtzManualSessionStarted;
        /// <summary>
        /// Internal Rule Event triggered when a manual ptz session manually stopped
        /// </summary>
        public static readonly Guid PtzManualSessionStoppedEventID = BuiltInEventTypes.EventIDs.PtzManualSessionStopped;

        /// <summary>
        /// The single store for controllers, devices and patrolling schemas. Every lookup in this
        /// class goes through it, and it is the state shared by the configuration, device-event and
        /// request paths.
        /// </summary>
        private IPtzManagerDataHolder _dataHolder;

        /// <summary>
        /// Changed only by SetConfiguration and UpdateConfigurationFromDiffGram. It stays false
        /// until a PtzUseDefaultPresetAsPtzHome setting is seen, and it keeps its last value when a
        /// later configuration lacks the setting.
        /// </summary>
        public bool PtzUseDefaultPresetAsPtzHome { get; private set; }

        public ILogger Logger { get; private set; }

        public IScheduler Scheduler { get; private set; }

        public IRecorderEnvironment RecorderEnvironment { get; private set; }

        /// <summary>
        /// Resolved through RecorderEnvironment on each access instead of being cached, so the
        /// manager uses whatever rule engine the environment exposes at that moment.
        /// </summary>
        private IRuleEngine RuleEngine
        {
            get { return RecorderEnvironment.RuleEngine; }
        }

        private ILicenseFeatureProvider LicenseFeatureProvider
        {
            get { return RecorderEnvironment.LicenseFeatureProvider; }
        }

        /// <summary>
        /// internal event on manual ptz stopping
        /// </summary>
        public event EventHandler<PtzSessionEventArgs> ManualSessionStopping;

        /// <summary>
        /// Initializes a new instance of the <see cref="PtzManager"/> class.
        /// </summary>
        public PtzManager(IRecorderEnvironment environment, IScheduler scheduler)
            : this(environment, scheduler, new PtzManagerDataHolder(environment), Telemetry.ProcessLoggerFactoryInstance.CreateLogger("PtzManager"))
        {
        }

        // constructor for unit tests
        internal PtzManager(IRecorderEnvironment environment, IScheduler scheduler, IPtzManagerDataHolder ptzManagerDataHolder, ILogger logger)
        {
            // All argument checks come before any state is stored or any event is subscribed, so a
            // rejected construction leaves the device provider untouched.
            if (environment == null)
            {
                throw new ArgumentNullException(nameof(environment));
            }

            if (scheduler == null)
            {
                throw new ArgumentNullException(nameof(scheduler));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            RecorderEnvironment = environment;
            Scheduler = scheduler;
            Scheduler.AlwaysUseSeparateThreads = true;

            // From here on the device provider can call the three handlers below; none of them
            // creates a controller.
            environment.DeviceProvider.DeviceStarted += OnDeviceStarted;
            environment.DeviceProvider.DeviceStopped += OnDeviceStopped;
            environment.DeviceProvider.DeviceRemoved += OnDeviceRemoved;

            // In tests this is the injected holder; the public constructor builds a
            // PtzManagerDataHolder from the same environment.
            _dataHolder = ptzManagerDataHolder;
            Logger = logger;
        }

        #region Device events

        /// <summary>
        /// Signaled on DeviceEvent.Started
        /// </summary>
        /// <param name="sender">Task pool as sender</param>
        /// <param name="e">Start device arguments</param>
        private void OnDeviceStarted(object sender, DeviceEventArgs e)
        {
            // The false argument is paired with a null check: a device that has no controller yet
            // is ignored, and an existing controller is given the started device.
            IPtzController controller = _dataHolder.GetOrAddPtzController(e.Device.Id, false, this);
            if (controller != null)
            {
                // The started device object is passed on, so the controller receives the current
                // instance after each restart.
                controller.OnDeviceStarted(e.Device);
            }
        }

        /// <summary>
        /// Signaled on DeviceEvent.Stopped.
        /// </summary>
        /// <param name="sender">Device as sender.</param>
        /// <param name="e">Stop device arguments.</param>
        private void OnDeviceStopped(object sender, DeviceEventArgs e)
        {
            IPtzController controller = _dataHolder.GetOrAddPtzController(e.Device.Id, false, this);
            if (controller != null)
            {
                // Stopping the device only notifies the controller; unlike on removal, the
                // controller stays in the data holder.
                controller.OnDeviceStopped();
            }
        }

        private void OnDeviceRemoved(object sender, DeviceEventArgs e)
        {
            // Removal of a device that never got a controller does nothing; no controller is
            // created just to be stopped.
            IPtzController controller = _dataHolder.GetOrAddPtzController(e.Device.Id, false, this);
            if (controller != null)
            {
                // The controller is removed from the data holder before it is stopped, so lookups
                // made after this point no longer return it for this device.
                _dataHolder.RemoveController(e.Device.Id);
                controller.Stop();
            }
        }

        #endregion

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            // Start only logs; in this class controllers come into being through requests and
            // device events, not here.
            Logger.LogInformation("PtzManager started");
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            // Every task pending on the scheduler is cancelled; controllers and schemas stay in
            // the data holder.
            Scheduler.CancelAllTasks();

            Logger.LogInformation("PtzManager stopped");
        }

        /// <summary>
        /// Registers the manual session start from rule engine for rule triggering
        /// </summary>
        /// <param name="deviceId">device id</param>
        public void OnManualSessionStart(Guid deviceId)
        {
            // Each call adds one trigger event keyed by the device and the built-in started event
            // id. Nothing is deduplicated here, so two calls give two events.
            RuleEngine.AddTriggerEvent(new TriggerEvent(deviceId, PtzManualSessionStartedEventID));
        }

        /// <summary>
        /// Registers the manual session stop from rule engine for rule triggering
        /// </summary>
        /// <param name="deviceId">device id</param>
        /// <param name="sessionPriority">the manual ptz session main priority defined by the manual session main priority</param>
        public void OnManualSessionStopping(Guid deviceId, int sessionPriority)
        {
            // The rule trigger is queued before local subscribers of ManualSessionStopping run.
            // The event carries the session priority so handlers can tell which session ended.
            RuleEngine.AddTriggerEvent(new TriggerEvent(deviceId, PtzManualSessionStoppedEventID));

            // The event is null when no handler is attached, and raising it is skipped in that
            // case.
            if (ManualSessionStopping != null)
            {
                ManualSessionStopping(this, new PtzSessionEventArgs(deviceId, sessionPriority));
            }
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        /// <param name="configurationDataSet">The configuration data set.</param>
        public void SetConfiguration(ConfigurationDataSet configurationDataSet)
        {
            // Only a null data set is rejected; empty tables load nothing and leave the flag
            // unchanged.
            if (configurationDataSet == null)
            {
                throw new ArgumentNullException(nameof(configurationDataSet));
            }

            // Each profile row is parsed on its own: a row whose ids are not GUID strings, or
            // whose Definition fails LoadXml, is logged and skipped, and the remaining rows still
            // load.
            foreach (ConfigurationDataSet.PatrollingProfilesRow row in configurationDataSet.PatrollingProfiles.Rows)
            {
                try
                {
                    // The schema id comes from IDPatrollingProfile and the device id from
                    // IDDevice; both go through new Guid, which throws FormatException for
                    // malformed text.
                    PatrollingSchema schema = new PatrollingSchema(new Guid(row.IDPatrollingProfile));
                    schema.DeviceId = new Guid(row.IDDevice);
                    schema.LoadXml(row.Definition);

                    // AddSchema runs only after LoadXml has succeeded, so a half-parsed schema
                    // never reaches the data holder.
                    _dataHolder.AddSchema(schema);
                    Logger.LogInformation("Loaded patrolling schema, id={SchemaId}, Name={Name}, DeviceId={DeviceId}",
                        schema.Id, row.Name, schema.DeviceId);
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is rethrown instead of being logged and skipped like
                    // other failures.
                    throw;
                }
                catch (Exception e)
                {
                    // The log names the failing IDPatrollingProfile and the exception, then the
                    // loop continues with the next row.
                    Logger.LogError("Error building profile, id={PatrollingProfileId} exception: {Exception}",
                        row.IDPatrollingProfile, e);
                }
            }


            // FindByName returns null when the setting is absent, which leaves the current value
            // unchanged. Boolean.Parse accepts "True" or "False" in any case and throws
            // FormatException for anything else, and that exception is not caught here.
            ConfigurationDataSet.SystemSettingsRow setting = configurationDataSet.SystemSettings.FindByName("PtzUseDefaultPresetAsPtzHome");
            if (setting != null)
            {
                PtzUseDefaultPresetAsPtzHome = Boolean.Parse(setting.Setting);
            }
        }

        /// <summary>
        /// Updates the configuration from diff gram.
        /// </summary>
        /// <param name="configurationDataSetDiff">The configuration data set diff.</param>
        public void UpdateConfigurationFromDiffGram(ConfigurationDataSet configurationDataSetDiff)
        {
            Logger.LogDebug("UpdateConfigurationFromDiffGram");

            // GetChanges returns only the added, modified and deleted rows, or null when the table
            // has none, which is why the block is guarded.
            ConfigurationDataSet.PatrollingProfilesDataTable dataTablePatrollingProfiles =
                (ConfigurationDataSet.PatrollingProfilesDataTable)configurationDataSetDiff.PatrollingProfiles.GetChanges();
            if (dataTablePatrollingProfiles != null)
            {
                foreach (ConfigurationDataSet.PatrollingProfilesRow row in dataTablePatrollingProfiles.Rows)
                {
                    // A new profile is only stored; unlike modification and deletion, no
                    // controller is signalled. There is no per-row catch in this method, so a
                    // malformed id or definition ends the whole update at that row.
                    if (row.RowState == System.Data.DataRowState.Added)
                    {
                        Logger.LogDebug("UpdateConfigurationFromDiffGram - DataRowState.Added");

                        PatrollingSchema schema = new PatrollingSchema(new Guid(row.IDPatrollingProfile));
                        schema.DeviceId = new Guid(row.IDDevice);
                        schema.LoadXml(row.Definition);

                        _dataHolder.AddSchema(schema);
                        continue;
                    }

                    if (row.RowState == System.Data.DataRowState.Modified)
                    {
                        Logger.LogDebug("UpdateConfigurationFromDiffGram - DataRowState.Modified");

                        // A fresh schema object is built from the row and replaces the stored one.
                        // Every controller is then signalled, not only the one for
                        // schema.DeviceId, and each receives the same instance.
                        PatrollingSchema schema = new PatrollingSchema(new Guid(row.IDPatrollingProfile));
                        schema.DeviceId = new Guid(row.IDDevice);
                        schema.LoadXml(row.Definition);

                        _dataHolder.UpdateSchema(schema);
                        foreach (IPtzController controller in _dataHolder.GetControllersClone)
                        {
                            controller.SignalUpdateSchema(schema);
                        }
                        continue;
                    }

                    if (row.RowState == System.Data.DataRowState.Deleted)
                    {
                        Logger.LogDebug("UpdateConfigurationFromDiffGram - DataRowState.Deleted");

                        // Besides the reason given, reading the columns of a row in the Deleted
                        // state through the default version throws
                        // DeletedRowInaccessibleException, so the row must be restored before
                        // IDPatrollingProfile is read below.
                        row.RejectChanges();        // restore data row status so it generates correct configuration change in ConfigurationDataSet
                        Guid id = new Guid(row.IDPatrollingProfile);
                        // The schema leaves the holder before the controllers are told, so a
                        // lookup made while they are being signalled no longer finds it.
                        _dataHolder.RemoveSchema(id);
                        foreach (IPtzController controller in _dataHolder.GetControllersClone)
                        {
                            controller.SignalDeleteSchema(id);
                        }
                        continue;
                    }
                }
            }
            // System settings are processed after the patrolling profiles. Deleted setting rows
            // are ignored, so removing the setting keeps the last value.
            ConfigurationDataSet.SystemSettingsDataTable dataTableSystemSettings = (ConfigurationDataSet.SystemSettingsDataTable)configurationDataSetDiff.SystemSettings.GetChanges();
            if (dataTableSystemSettings != null)
            {
                foreach (ConfigurationDataSet.SystemSettingsRow row in dataTableSystemSettings.Rows)
                {
                    if (row.RowState == System.Data.DataRowState.Added || row.RowState == System.Data.DataRowState.Modified)
                    {
                        // Name matching is ordinal and case-sensitive, and the loop stops at the
                        // first matching row. For example, a row with Setting "true" sets the flag
                        // to true.
                        if (row.Name.Equals("PtzUseDefaultPresetAsPtzHome", StringComparison.Ordinal))
                        {
                            PtzUseDefaultPresetAsPtzHome = Boolean.Parse(row.Setting);
                            break;
                        }
                    }
                }
            }
        }

        #region IPtzProvider members

        /// <summary>
        /// Lets the specified device execute a PtzRequest.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="request">The request.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="ipAddress"></param>
        internal void ExecutePtzRequest(Guid deviceId, PtzRequestBase request, Identity identity, string ipAddress)
        {
            // With true passed, the result is used without a null check. All move, home, joystick,
            // centring and preset requests reach the controller through this one call, together
            // with the identity and the client address.
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, true, this);
            // Any exception from the controller reaches the caller unchanged; this method adds no
            // handling.
            controller.ExecutePtzRequest(request, identity, ipAddress);
        }

        /// <summary>
        /// Moves the relative.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="ptzArguments">The PTZ arguments.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="ipAddress"></param>
        public void MoveRelative(Guid deviceId, int priority, PtzArgs ptzArguments, Identity identity, string ipAddress)
        {
            // Each wrapper only builds the matching request type from its priority and arguments;
            // the priority travels inside the request rather than as a separate argument to the
            // controller.
            ExecutePtzRequest(deviceId, new MoveRelativePtzRequest(priority, ptzArguments), identity, ipAddress);
        }

        /// <summary>
        /// Moves the specified device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="ptzArguments">The PTZ arguments.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="ipAddress"></param>
        public void Move(Guid deviceId, int priority, PtzArgs ptzArguments, Identity identity, string ipAddress)
        {
            ExecutePtzRequest(deviceId, new MovePtzRequest(priority, ptzArguments), identity, ipAddress);
        }

        /// <summary>
        /// Moves the device home.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="ipAddress"></param>
        public void MoveHome(Guid deviceId, int priority, Identity identity, string ipAddress)
        {
            ExecutePtzRequest(deviceId, new MoveHomePtzRequest(priority), identity, ipAddress);
        }

        /// <summary>
        /// Stops all movement.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="ipAddress"></param>
        public void MoveStop(Guid deviceId, int priority, Identity identity, string ipAddress)
        {
            // Unlike other moves, a stop neither goes through ExecutePtzRequest nor creates a
            // controller: with no controller for the device nothing happens, and otherwise the
            // request goes to ExecutePtzMoveStopRequestIfOwnSession.
            MoveStopPtzRequest stopRequest = new MoveStopPtzRequest(priority);
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, false, this);
            if (controller != null)
                controller.ExecutePtzMoveStopRequestIfOwnSession(stopRequest, identity, ipAddress);
        }

        /// <summary>
        /// Moves the absolute.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="ptzArguments">The PTZ arguments.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="ipAddress">The ip address of the client.</param>
        public void MoveAbsolute(Guid deviceId, int priority, PtzArgs ptzArguments, Identity identity, string ipAddress)
        {
            ExecutePtzRequest(deviceId, new MoveAbsolutePtzRequest(priority, ptzArguments), identity, ipAddress);
        }

        /// <summary>
        /// Moves with a command from the joystick.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="command">The command.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="ipAddress">The ip address of the client.</param>
        public void MoveJoystick(Guid deviceId, int priority, string command, Identity identity, string ipAddress)
        {
            ExecutePtzRequest(deviceId, new MoveJoystickPtzRequest(priority, command), identity, ipAddress);
        }

        /// <summary>
        /// Centers on position in view.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="positionX">The position X.</param>
        /// <param name="positionY">The position Y.</param>
        /// <param name="imageWidth">Width of the image.</param>
        /// <param name="imageHeight">Height of the image.</param>
        /// <param name="zoom">The zoom.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="ipAddress">The ip address of the client.</param>
        public void CenterOnPositionInView(Guid deviceId, int priority, double positionX, double positionY, double imageWidth, double imageHeight, double zoom, Identity identity, string ipAddress)
        {
            int videoResolutionWidth;
            int videoResolutionHeight;

            // The current stream resolution is fetched so that the request carries the video
            // resolution alongside the client's image size.
            IDevice dev = _dataHolder.GetPtzDevice(deviceId);
            IMediaFeedHandler mediaFeedHandler = null;
            try
            {
                // The wait for a media feed handler is capped at 500 ms; a TimeoutException is
                // swallowed and leaves the handler null.
                mediaFeedHandler = dev.GetMediaFeedHandler(Guid.Empty, TimeSpan.FromMilliseconds(500));
            }
            catch (TimeoutException)
            { }

            // With no handler or no known resolution, both values fall back to 0. For example,
            // after a 500 ms timeout the request is still sent, with a resolution of 0 x 0 next to
            // the client's imageWidth and imageHeight.
            if (mediaFeedHandler == null || !mediaFeedHandler.GetCurrentResolution(out videoResolutionWidth, out videoResolutionHeight))
            {
                videoResolutionWidth = 0;
                videoResolutionHeight = 0;
            }

            ExecutePtzRequest(deviceId, new CenterOnPositionInViewPtzRequest(priority, positionX, positionY, imageWidth, imageHeight, videoResolutionWidth, videoResolutionHeight, zoom), identity, ipAddress);
        }

        /// <summary>
        /// Centers and zoom to rectangle.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="positionLeft">The position left.</param>
        /// <param name="positionTop">The position top.</param>
        /// <param name="positionRight">The position right.</param>
        /// <param name="positionBottom">The position bottom.</param>
        /// <param name="imageWidth">Width of the image.</param>
        /// <param name="imageHeight">Height of the image.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="ipAddress">The ip address of the client.</param>
        public void CenterAndZoomToRectangle(Guid deviceId, int priority, double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight, Identity identity, string ipAddress)
        {
            int videoResolutionWidth;
            int videoResolutionHeight;

            // Same resolution lookup as CenterOnPositionInView: a 500 ms cap, the timeout
            // swallowed, and 0 x 0 when the resolution is unknown. The rectangle is passed as
            // left, top, right, bottom in that order.
            IDevice dev = _dataHolder.GetPtzDevice(deviceId);
            IMediaFeedHandler mediaFeedHandler = null;
            try
            {
                mediaFeedHandler = dev.GetMediaFeedHandler(Guid.Empty, TimeSpan.FromMilliseconds(500));
            }
            catch (TimeoutException)
            { }

            if (mediaFeedHandler == null || !mediaFeedHandler.GetCurrentResolution(out videoResolutionWidth, out videoResolutionHeight))
            {
                videoResolutionWidth = 0;
                videoResolutionHeight = 0;
            }


            ExecutePtzRequest(deviceId, new CenterAndZoomToRectanglePtzRequest(priority, positionLeft, positionTop, positionRight, positionBottom, imageWidth, imageHeight,
                    videoResolutionWidth, videoResolutionHeight), identity, ipAddress);
        }

        /// <summary>
        /// Goes to preset.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="presetKey">The preset key.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="ipAddress">The ip address of the client.</param>
        public void GotoPreset(Guid deviceId, int priority, string presetKey, Identity identity, string ipAddress)
        {
            ExecutePtzRequest(deviceId, new GotoPresetPtzRequest(priority, presetKey), identity, ipAddress);
        }

        /// <summary>
        /// Turns on a manual patrolling on home position.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="patrollingSchemaId">The patrol schema id.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="priority">The priority to be used.</param>
        /// <param name="ipAddress"></param>
        public void ActivatePatrollingSchema(Guid deviceId, Guid patrollingSchemaId, Identity identity, int priority, string ipAddress)
        {
            // The schema is looked up before the controller is obtained; whatever GetSchema
            // returns, including for an unknown id, is passed on unchanged.
            PatrollingSchema schema = _dataHolder.GetSchema(patrollingSchemaId);

            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, true, this);
            // The manual start carries the identity and the client address, while StartPatrolling
            // below passes only the schema and the priority.
            controller.StartManualPatrolling(schema, identity, priority, ipAddress);
        }

        /// <summary>
        /// Stops the manual patrolling.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="patrollingSchemaId">The patrol schema id.</param>
        /// <param name="identity">The user identity.</param>
        /// <param name="priority">The priority to be used.</param>
        public void DeactivatePatrollingSchema(Guid deviceId, Guid patrollingSchemaId, Identity identity, int priority)
        {
            PatrollingSchema schema = _dataHolder.GetSchema(patrollingSchemaId);

            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, true, this);
            // Uses a controller created on demand (true), unlike StopPatrolling, which ignores
            // devices that have no controller.
            controller.StopManualPatrolling(schema, identity, priority);
        }

        /// <summary>
        /// Starts patrolling.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="patrollingSchemaId">The patrol schema id.</param>
        /// <param name="priority">The priority.</param>
        public void StartPatrolling(Guid deviceId, Guid patrollingSchemaId, int priority)
        {
            // The rule-driven start has no identity or address; the controller is created on
            // demand as for manual requests.
            PatrollingSchema schema = _dataHolder.GetSchema(patrollingSchemaId);

            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, true, this);
            controller.StartPatrolling(schema, priority);
        }

        /// <summary>
        /// Stops patrolling.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        public void StopPatrolling(Guid deviceId)
        {
            // Stop, pause and resume never create a controller, and for a device without one they
            // do nothing.
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, false, this);
            if (controller != null)
                controller.StopPatrolling();
        }

        /// <summary>
        /// Pauses patrolling.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        public void PausePatrolling(Guid deviceId)
        {
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, false, this);
            if (controller != null)
                controller.PausePatrolling();

        }

        /// <summary>
        /// Resumes patrolling.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        public void ResumePatrolling(Guid deviceId)
        {
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, false, this);
            if (controller != null)
                controller.ResumePatrolling();
        }

        /// <summary>
        /// Makes the extended ptz session.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="identity">The identity of the requesting client.</param>
        public void MakeExtendedManualPtzSession(Guid deviceId, int priority, Identity identity)
        {
            // Passes true but still checks for null, unlike ExecutePtzRequest.
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, true, this);
            if (controller != null)
                controller.ExtendedManualPtzSession(priority, identity);
        }

        /// <summary>
        /// Release ptz session on the device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="identity">The identity of the requesting client.</param>
        public void StopPtzSession(Guid deviceId, Identity identity)
        {
            // Releasing does nothing for a device without a controller.
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, false, this);
            if (controller != null)
                controller.ReleaseSession(identity);
        }

        /// <summary>
        /// Force releses the ptz session of a device
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="securityToken">The security token to check user rights.</param>
        /// <param name="callingUserInfo">Parameter is ignored in recorder.</param>
        /// <returns>The PTZSessionInfo describing details of the new session, active or reserved.</returns>
        public PtzSessionInfo ForceReleasePtzSession(Guid deviceId, SecurityToken securityToken, ICallContextInfo callingUserInfo)
        {
            // Unlike StopPtzSession, a missing controller is an error here: the caller gets a
            // PtzException with PtzErrorDetail.NoSession.
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, false, this);
            if (controller != null)
            {
                return controller.ForceReleaseSession(securityToken, callingUserInfo);
            }
            // Reached only when the device has no controller; an existing controller decides the
            // result itself.
            throw new PtzException("Cannot release not existing session.", PtzErrorDetail.NoSession);
        }

        /// <summary>
        /// Makes the reserve ptz session.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="identity">The identity of the requesting client.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="ipAddress"></param>
        public void MakeReservedPtzSession(Guid deviceId, Identity identity, int priority, string ipAddress)
        {
            // Delegates to PtzReserveSession and discards the returned session info.
            PtzReserveSession(deviceId, identity, priority);
        }

        /// <summary>
        /// Reserves a session as next in queue.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="identity">The identity of the requesting client.</param>
        /// <param name="priority">The requested priority.</param>
        /// <returns>The PTZSessionInfo describing details of the new session, active or reserved.</returns>
        public PtzSessionInfo PtzReserveSession(Guid deviceId, Identity identity, int priority)
        {
            // When no controller is returned, a default reply is built: empty profile ids, no
            // owner, all flags false, priority 0, and IsLicensed set by whether the ExtendedPtz
            // feature is licensed.
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, true, this);
            if (controller != null)
                return controller.ReserveSession(priority, identity);

            /* default reply */
            return new PtzSessionInfo(deviceId, Guid.Empty, Guid.Empty,
                null, false, false, false, false, 0, LicenseFeatureProvider.IsFeatureLicensed("ExtendedPtz"));
        }

        /// <summary>
        /// Creates an manual session with a locked priority (creates empty request)
        /// </summary>
        /// <param name="deviceId">device id</param>
        /// <param name="priority">the main priority / locked priority</param>
        /// <param name="identity">the identity of the current session locking priority</param>
        /// <returns>the result</returns>
        public bool CreateManualSessionWithLockFromExtension(Guid deviceId, int priority, Identity identity)
        {
            // The device is checked first, so a lock for an unknown device returns false without
            // creating a controller; a PtzExtensionCallback built on this manager turns that false
            // into Undefined.
            IDevice device = _dataHolder.GetPtzDevice(deviceId);
            if (device != null)
            {
                IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, true, this);
                return controller.CreateManualSessionWithLockFromExtension(priority, identity);
            }
            return false;
        }

        /// <summary>
        /// Called from extensions (server or client) to release the manual session with a locked priority
        /// </summary>
        /// <param name="deviceId">device id</param>
        /// <param name="identity">the idntity of the current session lcoking priority</param>
        /// <returns>result of the request</returns>
        public bool ReleaseLockedSessionFromExtension(Guid deviceId, Identity identity)
        {
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, false, this);
            // Short-circuits to false for a device without a controller, so the controller is
            // consulted only when one exists.
            return controller != null && controller.ReleaseLockedSessionFromExtension(identity);
        }

        /// <summary>
        /// Called from extensions (server or client) to release the manual session with a locked priority
        /// (internal forced version used by AdminProvided)
        /// </summary>
        /// <param name="deviceId">device id</param>
        /// <returns>result of the request</returns>
        public bool ForceReleaseLockedSessionFromExtension(Guid deviceId)
        {
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, false, this);
            // Same as the release above, but without an identity.
            return controller != null && controller.ForceReleaseLockedSessionFromExtension();
        }

        /// <summary>
        /// Gets the absolute position.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns>Current absolute PTZ position</returns>
        public PtzArgs GetAbsolutePosition(Guid deviceId)
        {
            IDevice dev = _dataHolder.GetPtzDevice(deviceId);

            // Locking on the device object serializes this read with any other code that locks the
            // same instance.
            lock (dev)
            {
                try
                {
                    // The read goes straight to the driver's PTZ handler, not through a controller
                    // or the scheduler.
                    return dev.PtzHandler.GetAbsolutePosition();
                }
                catch (DriverUnavailableException)
                {
                    // A DriverUnavailableException from the handler is replaced by a new
                    // DriverPtzException; the original exception is not attached.
                    throw new DriverPtzException();
                }
            }
        }

        /// <summary>
        /// Gets the state of the session corrsponding to device id.
        /// </summary>
        /// <param name="deviceId">The Device id.</param>
        /// <returns>The session state.</returns>
        public PtzSessionState GetPtzSessionState(Guid deviceId)
        {
            // Mirrors the default in PtzReserveSession: without a controller, the state reports
            // empty ids, no owner, zero timeouts, all flags false, priority 0 and a licence value
            // taken from ExtendedPtz.
            IPtzController controller = _dataHolder.GetOrAddPtzController(deviceId, false, this);
            if (controller != null)
                return controller.RetrieveState();
            /* default reply */
            return new PtzSessionState(deviceId, Guid.Empty, Guid.Empty, null, 0, 0, false, false, false, false, 0, LicenseFeatureProvider.IsFeatureLicensed("ExtendedPtz"));
        }

        #endregion
    }
}
