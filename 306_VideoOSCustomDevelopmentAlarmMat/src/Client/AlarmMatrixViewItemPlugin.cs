/*
 * Turns alarms arriving from the master site's message server into entries in Alarm Matrix view
 * items, and draws a timestamp overlay on their live camera viewers. Init registers handlers for
 * new-alarm, changed-alarm and close-action messages. New alarms are filtered by the subscription
 * settings and de-duplicated through _orderedList. ShowAlarm then hands each alarm round-robin to
 * the managers in _activeManagers; when none is active, it first pushes view items to a Smart Wall
 * monitor or opens a floating window. Managers join and leave that list through their activation
 * events, and a looping sound runs while any alarm is listed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Threading;
using System.Xml;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using VideoOS.CustomDevelopment.AlarmMatrix.Common.Client;
using VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Proxy.AlarmClient;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    using Configuration = VideoOS.Platform.Configuration;

	public class AlarmMatrixViewItemPlugin : ViewItemPlugin, IDisposable
	{
        /// <summary>
        /// Source tag passed to every Logger call in this class.
        /// </summary>
        internal static string _className = "AlarmMatrixViewItemPlugin";
        /// <summary>
        /// Minimum time a manager's current alarm must have been shown, counted from its
        /// LastAlarmChange, before CloseAlarmActionMessageHandler will close it.
        /// </summary>
        internal static int _numberOfMillisecondsBeforeAlarmCanBeClosed = 500;
        /// <summary>
        /// Upper bound on _orderedList; NewAlarmMessageHandler drops the oldest IDs once the count
        /// goes above it.
        /// </summary>
        internal static int _maxNumberOfCashedAlarmIds = 50000;
        /// <summary>
        /// Layer id passed to every SetOverlay call, so drawing and clearing always address the
        /// same overlay on a viewer.
        /// </summary>
        internal static int _overlayId = 42;
        internal static string _propertyViewItemOrientation = "ViewItemOrientation";
        internal static string _propertyAlarmListHeight = "AlarmListHeight";
        internal static string _propertyToggleAlarms = "ToggleAlarms";
        internal static string _propertyCloseAlarmActionIndex = "CloseAlarmActionIndex";
        internal static string _propertySplitterPosition = "SplitterPosition";
        internal static string _propertyLastAlarmId = "LastAlarmId";
        internal static string _propertyLastAlarmCount = "LastAlarmCount";

        /// <summary>
        /// Round-robin position used by ShowAlarm; it grows by one for each dispatched alarm and is
        /// taken modulo the current manager count.
        /// </summary>
        private volatile int counter;
        /// <summary>
        /// Copy of the LiveOverlayEnabled setting, read by image-displayed events that can run on
        /// other threads.
        /// </summary>
        private volatile bool _showOverlay;
        /// <summary>
        /// DrawOverlay does nothing while this is true.
        /// </summary>
        private volatile bool _stop;

        /// <summary>
        /// Tokens returned by RegisterCommunicationFilter in Init; Close passes them back to
        /// unregister the three handlers.
        /// </summary>
        private object _newAlarmIndicationFilterReference;
        private object _changedAlarmIndicationFilterReference;
        private object _closeAlarmActionDRARIVELMessageFilterReference;
        private MessageCommunication _messageCommunication;
        /// <summary>
        /// Floating window opened by ShowAlarm; ChangedEventMessageHandler closes it and sets this
        /// back to null once no manager lists any alarm.
        /// </summary>
        private FQID _floatingWindow;
        /// <summary>
        /// Managers that have raised ManagerActivated and not yet been deactivated; alarms are only
        /// dispatched to, and overlays only drawn for, these.
        /// </summary>
        private SynchronizedCollection<AlarmMatrixViewItemManager> _activeManagers = new SynchronizedCollection<AlarmMatrixViewItemManager>();
        /// <summary>
        /// IDs of accepted alarms, oldest first; used by ExistingAlarm to drop repeat messages and
        /// trimmed from the front.
        /// </summary>
        private SynchronizedCollection<Guid> _orderedList = new SynchronizedCollection<Guid>();
        /// <summary>
        /// Image viewers whose events are attached; additions and removals lock on this list.
        /// </summary>
        private List<ImageViewerAddOn> _activeImageViewerAddOns = new List<ImageViewerAddOn>();
        private SettingsObject _settingsObject;
        private AlarmClientManager _alarmClientManager;
        private Font _overlayFont;
        /// <summary>
        /// Overlay bitmap size; the default is replaced in Init by the measured size of a timestamp
        /// in _overlayFont.
        /// </summary>
        private Size _overlaySize = new Size(1000, 1000);
        /// <summary>
        /// Stays null until OptionsSettingsChanged finds an existing WAV file, so no sound plays
        /// before the first settings change.
        /// </summary>
        private SoundPlayer _player;
        /// <summary>
        /// Keeps ShowAlarm from restarting PlayLooping for every alarm; it is reset when the total
        /// listed alarm count drops to zero.
        /// </summary>
        private volatile bool _soundIsPlaying;
        private delegate void DrawOverlayDelegate(ImageViewerAddOn addOn, DateTime dateTime);
        /// <summary>
        /// Set by Init when the WPF controls assembly loads; null means WinForm managers and the
        /// WinForm XML template in ShowAlarm.
        /// </summary>
        private volatile Type _wpfItemManagerType;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmMatrixViewItemPlugin"/> class.
        /// </summary>
        /// <param name="settingsObject">The Settings object.</param>
        public AlarmMatrixViewItemPlugin(SettingsObject settingsObject)
		{
			// Construction never throws; failures are logged. Subscribing to SettingsChanged lets
			// OptionsSettingsChanged rebuild the font, overlay size and sound player later.
			try
			{
				_settingsObject = settingsObject;
                _showOverlay = _settingsObject.LiveOverlayEnabled;
				_overlayFont = new Font(FontFamily.GenericSansSerif,
					_settingsObject.LiveOverlayFontSize);
				_settingsObject.SettingsChanged += OptionsSettingsChanged;
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "AlarmMatrixViewItemPlugin", ex);
			}
        }

		/// <summary>
		/// Disposes the plugin.
		/// </summary>
        public void Dispose()
        {
	        // Dispose(true) releases the player and font; suppressing finalization is the usual
	        // pattern since the class defines no finalizer.
	        Dispose(true);
	        GC.SuppressFinalize(this);
        }

		private bool disposed = false;
		protected virtual void Dispose(bool disposing)
		{
			// Repeated calls return here, so the font is disposed once.
			if (disposed)
				return;

			if (disposing)
			{
				// The player is only created by OptionsSettingsChanged, so it may still be null.
				if (_player != null) _player.Dispose();
				_overlayFont.Dispose();
			}
			disposed = true;
		}

		/// <summary>
		/// Gets the Item plugin Id.
		/// </summary>
		/// <value>Plugin Id.</value>
		public override Guid Id
		{
            get { return Common.Constants.AlarmMatrixViewItemPlugin; }
        }

		/// <summary>
		/// Gets the Item plugin icon.
		/// </summary>
		/// <value>Plugin icon.</value>
		public override Image Icon
		{
			get { return AlarmMatrixDefinition.TreeNodeImage; }
        }

		/// <summary>
		/// Gets the Item plugin name.
		/// </summary>
		/// <value>Plugin name.</value>
		public override string Name
		{
			get { return Resources.AlarmMatrixName; }
		}

		/// <summary>
		/// Initialize the Item plugin.
		/// </summary>
		public override void Init()
		{
			try
			{
				// MeasureString needs a Graphics, which the scratch bitmap supplies. Size.Ceiling
				// rounds up so the text fits, e.g. 183.4 × 18.1 becomes 184 × 19.
				using (Bitmap bitmap = new Bitmap(1000, 1000))
				{
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						_overlaySize = Size.Ceiling(graphics.MeasureString(DateTime.Now.ToString(), _overlayFont));
					}
				}
				_alarmClientManager = new AlarmClientManager();
				// Start must come before Get; all message traffic here goes through the master
				// site's server.
				MessageCommunicationManager.Start(EnvironmentManager.Instance.MasterSite.ServerId);
				_messageCommunication = MessageCommunicationManager.Get(EnvironmentManager.Instance.MasterSite.ServerId);
				// Each handler returns null as its reply; the filters route new alarms, changed
				// alarms and close-action messages.
				_newAlarmIndicationFilterReference = _messageCommunication.RegisterCommunicationFilter(
					NewAlarmMessageHandler, new CommunicationIdFilter("Server.NewAlarmIndication"));
				_changedAlarmIndicationFilterReference = _messageCommunication.RegisterCommunicationFilter(
					ChangedEventMessageHandler, new CommunicationIdFilter("Server.ChangedAlarmIndication"));
                _closeAlarmActionDRARIVELMessageFilterReference = _messageCommunication.RegisterCommunicationFilter(
                    CloseAlarmActionMessageHandler, new CommunicationIdFilter(Common.Constants.CloseAlarmActionDRARIVELMessage));
                _messageCommunication.ConnectionStateChangedEvent += MessageCommunicationConnectionStateChangedEvent;
                // Every image viewer the client creates passes through NewImageViewerControlEvent,
                // which keeps only those inside an active manager's live windows.
                ClientControl.Instance.NewImageViewerControlEvent += NewImageViewerControlEvent;

                // The WPF manager is only looked up when the platform's ViewItemManager exposes
                // GenerateViewItemWpfUserControl.
                if (typeof(ViewItemManager).GetMethod("GenerateViewItemWpfUserControl") != null)
                {//WPF is supported!
                    try
                    {
                        // Cuts the plugin DLL file name off the executing assembly's full path,
                        // leaving its folder with a trailing separator, so the WPF DLL is loaded
                        // from the same folder.
                        var path = Assembly.GetExecutingAssembly().Location.Substring(0, Assembly.GetExecutingAssembly().Location.Length - "VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.dll".Length);
                        // Any load or lookup failure is swallowed and leaves _wpfItemManagerType
                        // null, which selects the WinForm path.
                        var wpfAssembly = Assembly.LoadFile(Path.Combine(path, "VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.dll"));
                        _wpfItemManagerType = wpfAssembly.GetType("VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.Client.AlarmMatrixViewItemManagerWPF");
                    }
                    catch
                    {
                    }
                }
            }
			catch (Exception ex)
			{
				Logger.LogException(_className, "Init", ex);
			}
		}

        /// <summary>
        /// Close the Item plugin.
        /// </summary>
        public override void Close()
        {
            // Detaches from messaging and image viewers, then clears and drops the shared
            // collections and settings; the player is only stopped here and is released in
            // Dispose.
            _alarmClientManager = null;
            if (_messageCommunication != null)
            {
                _messageCommunication.ConnectionStateChangedEvent -= MessageCommunicationConnectionStateChangedEvent;
                _messageCommunication.UnRegisterCommunicationFilter(_newAlarmIndicationFilterReference);
                _messageCommunication.UnRegisterCommunicationFilter(_changedAlarmIndicationFilterReference);
                _messageCommunication.UnRegisterCommunicationFilter(_closeAlarmActionDRARIVELMessageFilterReference);
                _messageCommunication = null;
            }
            _newAlarmIndicationFilterReference = _changedAlarmIndicationFilterReference = _closeAlarmActionDRARIVELMessageFilterReference = null;
            ClientControl.Instance.NewImageViewerControlEvent -= NewImageViewerControlEvent;
            _activeManagers.Clear();
            _activeManagers = null;
            _orderedList.Clear();
            _orderedList = null;
            _activeImageViewerAddOns.Clear();
            _activeImageViewerAddOns = null;
            _settingsObject = null;
            if(_player != null) _player.Stop();
        }


		/// <summary>
		/// Generate the item plugin instance.
		/// </summary>
		/// <returns>ViewItemManager</returns>
		public override ViewItemManager GenerateViewItemManager()
		{
			try
			{
			    // Tries the WPF manager first. The WinForm manager is used when creation throws,
			    // or when the created object is not an AlarmMatrixViewItemManager, since "as" then
			    // yields null.
			    AlarmMatrixViewItemManager manager = null;

			    if (_wpfItemManagerType != null)
                {//WPF is supported!
			        try
			        {
			            manager = Activator.CreateInstance(_wpfItemManagerType) as AlarmMatrixViewItemManager;
			        }
			        catch
			        {
			        }
			    }
                if(manager == null)
                { //No success instantiating WPF manager so create a WinForm manager instead
                    manager = new AlarmMatrixViewItemManagerWinForm();
                }
                // The three subscriptions tie the manager to this plugin: activation adds it to
                // _activeManagers, close requests go to CloseAlarm, and deactivation removes it.
                manager.SetSettingsObject(_settingsObject);
				manager.ManagerActivated += ViewItemManager_ManagerActivated;
				manager.AlarmCloseRequest += viewItemManager_AlarmCloseRequest;
				manager.ManagerDeactivated += viewItemManager_ManagerDeactivated;
				return manager;
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "GenerateViewItemManager", ex);
			}
			// Reached only after an exception has been logged.
			return null;
		}

		/// <summary>
		/// Only removes the manager; unlike DeactivateManager it does not check whether the sound
		/// should stop.
		/// </summary>
		private void viewItemManager_ManagerDeactivated(object sender, EventArgs e)
		{
			try
			{
				var manager = sender as AlarmMatrixViewItemManager;
				if (manager != null)
				{
					_activeManagers.Remove(manager);
				}
			}
            catch (Exception ex)
			{
				Logger.LogException(_className, "viewItemManager_ManagerDeactivated", ex);
			}
		}

		/// <summary>
		/// Context-menu close requests take the direct CloseAlarm path, without the display-time
		/// check.
		/// </summary>
		private void viewItemManager_AlarmCloseRequest(object sender, AlarmCloseRequestEventArgs e)
		{
			try
			{
				CloseAlarm(e.AlarmId);
			}
            catch (Exception ex)
			{
				Logger.LogException(_className, "viewItemManager_AlarmCloseRequest", ex);
			}
        }

		/// <summary>
		/// Registers the manager and then rebuilds its list from the IDs it remembers. Each ID is
		/// fetched from the server, and only alarms with State 1 are kept. Empty IDs are skipped;
		/// ShowAlarm writes Guid.Empty into every Smart Wall item but the first.
		/// </summary>
		private void ViewItemManager_ManagerActivated(object sender, EventArgs e)
		{
			AlarmMatrixViewItemManager manager = sender as AlarmMatrixViewItemManager;
			if (manager != null)
			{
				try
				{
					_activeManagers.Add(manager);
					Logger.LogDebug(2, _className, "viewItemManager_ManagerActivated",
						() => $"Manager activated. New _activeManagers.Count:{_activeManagers.Count}");
					List<Alarm> alarms = new List<Alarm>();
                    foreach (var alarmId in manager.LastAlarmIds)
                    {
                        if (alarmId != Guid.Empty)
                        {
                            var alarm = GetAlarm(alarmId);
                            // If GetAlarm throws, the loop stops, OverrideAlarmList is not called
                            // and the manager stays registered.
                            if (alarm.State == 1)
                            {
                                alarms.Add(alarm);
                            }
                        }
                    }
                    manager.OverrideAlarmList(alarms);
                }
				catch (Exception ex)
				{
					Logger.LogException(_className, "viewItemManager_ManagerActivated", ex);
				}
			}
		}

		/// <summary>
		/// The message payload is an action index. Each active manager with that
		/// CloseAlarmActionIndex and a current alarm has that alarm updated on the master site's
		/// server. A payload that is not a boxed int throws on the cast and is logged.
		/// </summary>
		private object CloseAlarmActionMessageHandler(Message message, FQID dest, FQID source)
		{
            try
            {
                var index = (int)message.Data;
                foreach (var manager in _activeManagers)
                {
                    if (manager.CloseAlarmActionIndex == index)
                    {
                        if (manager.CurrentAlarmId != Guid.Empty)
                        {
                            // With LastAlarmChange at t, the close is accepted only after t + 500
                            // ms; an action at t + 300 ms is just logged.
                            if (manager.LastAlarmChange.AddMilliseconds(_numberOfMillisecondsBeforeAlarmCanBeClosed) < DateTime.Now)
                            {
                                _alarmClientManager.GetAlarmClient(EnvironmentManager.Instance.MasterSite.ServerId)
                                .UpdateAlarm(manager.CurrentAlarmId, "Closed by Alarm Matrix action", 11, 1, DateTime.Now, "");
                            }
                            else
                            {
                                Logger.LogDebug(2, _className, "CloseAlarmActionMessageHandler", $"Alarm has not been closed because it hasn't been displayed more than {_numberOfMillisecondsBeforeAlarmCanBeClosed} milliseconds.");
                            }
                        }
                    }
                }
			}
            catch (Exception ex)
			{
				Logger.LogException(_className, "CloseAlarmActionMessageHandler", ex);
			}
			return null;
		}

		/// <summary>
		/// Synchronous fetch from the master site's alarm client on every call; nothing is cached.
		/// </summary>
		public Alarm GetAlarm(Guid AlarmId)
		{
			return (_alarmClientManager.GetAlarmClient(EnvironmentManager.Instance.MasterSite.ServerId).Get(AlarmId));
		}

        /// <summary>
        /// The payload may be a full Alarm or an AlarmLine. A line is expanded with GetAlarm only
        /// if its ID is new. The alarm is accepted when all definitions are subscribed or its name
        /// matches one, and its ID is recorded before ShowAlarm so later messages for it are
        /// dropped.
        /// </summary>
        private object NewAlarmMessageHandler(Message message, FQID dest, FQID source)
        {
            Alarm alarm = message.Data as Alarm;
            if (alarm == null)
            {
                AlarmLine line = message.Data as AlarmLine;
                try
                {
                    if (line != null && !ExistingAlarm(line.Id))
                        alarm = GetAlarm(line.Id);
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "NewAlarmMessageHandler (1)", ex);
                }
            }
            // The second check covers payloads that arrived as a full Alarm and skipped the line
            // branch.
            if (alarm != null && !ExistingAlarm(alarm.EventHeader.ID))
            {
                try
                {
                    if (_settingsObject.SubscribeToAllAlarmDefinitions || _settingsObject.AlarmDefinitions.Any(alarmDefinition => alarmDefinition.Name == alarm.EventHeader.Name))
                    {
                        _orderedList.Add(alarm.EventHeader.ID);
                        ShowAlarm(alarm);
                        // When an add makes the count 50001, the single oldest ID is removed.
                        while (_orderedList.Count > _maxNumberOfCashedAlarmIds)
                            _orderedList.RemoveAt(0);
                    }
                    else
                    {
                        Logger.LogDebug(2, _className, "NewAlarmMessageHandler", () => "Alarm not subscribed! Alarm Name:" + alarm.EventHeader.Name + ", _subscribeToAllAlarmDefinitions:" + _settingsObject.SubscribeToAllAlarmDefinitions + ", _settingsObject.AlarmDefinitions.Contains(alarm.EventHeader.Name):" + _settingsObject.AlarmDefinitions.Any(alarmDefinition => alarmDefinition.Name == alarm.EventHeader.Name));
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "NewAlarmMessageHandler (2)", ex);
                }
            }
            return null;
        }

		/// <summary>
		/// Only "SingleAlarm" changes are handled. When that alarm's State is no longer 1, it is
		/// removed from every manager and forgotten. If the managers then list nothing, the sound
		/// stops and the floating window is closed.
		/// </summary>
		private object ChangedEventMessageHandler(Message message, FQID dest, FQID source)
		{
			try
			{
				var changedAlarmData = message.Data as ChangedAlarmData;
				if (changedAlarmData != null)
				{
                    switch(changedAlarmData.ChangeHint)
                    {
                        case "MassUpdateForSource":
                            break;
                        case "MultipleAlarmsDeleted":
                            break;
                        case "SingleAlarm":
                            var alarm = GetAlarm(changedAlarmData.AlarmId);
                            if (alarm.State != 1)
                            {
                                var count = 0;
                                foreach (AlarmMatrixViewItemManager manager in _activeManagers)
                                {
                                    manager.RemoveAlarm(alarm.EventHeader.ID);
                                    count += manager.ListCount;
                                }
                                // Forgetting the ID lets a later new-alarm message with the same
                                // ID be shown again.
                                _orderedList.Remove(alarm.EventHeader.ID);
                                if (count == 0)
                                {
                                    if(_player != null) _player.Stop();
                                    _soundIsPlaying = false;
                                    if (_floatingWindow != null)
                                    {
                                        // The close command and the reset of _floatingWindow both
                                        // run on the UI thread, in that order.
                                        ClientControl.Instance.CallOnUiThread(() =>
                                        {
                                            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.MultiWindowCommand",
                                                new MultiWindowCommandData
                                                {
                                                    Window = _floatingWindow,
                                                    MultiWindowCommand = "CloseSelectedWindow"
                                                }));
                                            _floatingWindow = null;
                                        });
                                    }
                                }
                            }
                            break;
                    }
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "ChangedEventMessageHandler", ex);
			}
			return null;
		}

		/// <summary>
		/// The check runs once, when the viewer is created, so a viewer whose window is not yet in
		/// any active manager's LiveWindowIds is never registered.
		/// </summary>
		private void NewImageViewerControlEvent(ImageViewerAddOn imageViewerAddOn)
		{
			try
			{
				lock (_activeImageViewerAddOns)
				{
                    if (imageViewerAddOn.WindowInformation != null && imageViewerAddOn.WindowInformation.WindowId != Guid.Empty &&
                        _activeManagers.Any(manager => manager.LiveWindowIds.Contains(imageViewerAddOn.WindowInformation.WindowId)))
                    {
						RegisterImageViewerEvents(imageViewerAddOn);
						_activeImageViewerAddOns.Add(imageViewerAddOn);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "NewImageViewerControlEvent", ex);
			}
		}

		/// <summary>
		/// Recreates the font and remeasures the overlay size, then refreshes the overlay flag.
		/// When overlays are turned off, each tracked viewer's overlay is cleared and its metadata
		/// overlay turned back on. The player is created or repointed when the WAV file exists, and
		/// stopped and dropped when it does not.
		/// </summary>
		private void OptionsSettingsChanged(object sender, EventArgs e)
		{
			try
			{
				_overlayFont = new Font(FontFamily.GenericSansSerif,
					_settingsObject.LiveOverlayFontSize);
				using (Bitmap bitmap = new Bitmap(1000, 1000))
				{
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						_overlaySize = Size.Ceiling(graphics.MeasureString(DateTime.Now.ToString(), _overlayFont));
					}
				}
				_showOverlay = _settingsObject.LiveOverlayEnabled;
                if (!_showOverlay)
                {
                    foreach (ImageViewerAddOn imageViewerAddOn in _activeImageViewerAddOns)
                    {
						imageViewerAddOn.SetOverlay(null, _overlayId, true, true, true, 1.0,
							System.Windows.Forms.DockStyle.None, System.Windows.Forms.DockStyle.None, 0.0, 0.0);
						imageViewerAddOn.ShowMetadataOverlay = true;
					}
				}
				if (File.Exists(_settingsObject.WavFilePath))
				{
					if (_player == null) _player = new SoundPlayer();
					_player.SoundLocation = _settingsObject.WavFilePath;
				}
				else
				{
				    if (_player != null) _player.Stop();
					_player = null;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "OptionsSettingsChanged", ex);
			}
		}

		/// <summary>
		/// Only logs the state change; filters are not registered again on reconnect.
		/// </summary>
		private void MessageCommunicationConnectionStateChangedEvent(object sender, EventArgs e)
		{
			if (_messageCommunication.IsConnected == false)
			{
				Logger.LogError(_className, "MessageCommunicationConnectionStateChangedEvent", "Connection lost");
				return;
			}
			Logger.LogDebug(2, _className, "MessageCommunicationConnectionStateChangedEvent", "Connected");
		}

		/// <summary>
		/// Events are detached first so no further draws reach this viewer; then its overlay is
		/// cleared and it is removed under the same lock used when it was added.
		/// </summary>
		private void ImageViewerAddOn_CloseEvent(object sender, EventArgs e)
		{
			ImageViewerAddOn add = sender as ImageViewerAddOn;
			if (add != null)
			{
				UnregisterImageViewerEvents(add);
				try
				{
					add.SetOverlay(null, _overlayId, true, true, true, 1.0,
						System.Windows.Forms.DockStyle.None, System.Windows.Forms.DockStyle.None, 0.0, 0.0);
				}
				catch (Exception ex)
				{
					Logger.LogException(_className, "ImageViewerAddOn_CloseEvent", ex);
				}
				lock (_activeImageViewerAddOns)
				{
					_activeImageViewerAddOns.Remove(add);
				}
			}
		}

		/// <summary>
		/// Any property change clears the overlay; the next ImageDisplayedEvent draws it again when
		/// overlays are enabled.
		/// </summary>
		private void imageViewerAddOn_PropertyChangedEvent(object sender, EventArgs e)
		{
			ImageViewerAddOn add = sender as ImageViewerAddOn;
			if (add != null)
			{
				try
				{
					add.SetOverlay(null, _overlayId, true, true, true, 1.0,
						System.Windows.Forms.DockStyle.None, System.Windows.Forms.DockStyle.None, 0.0, 0.0);
					add.ShowMetadataOverlay = true;
				}
				catch (Exception ex)
				{
					Logger.LogException(_className, "imageViewerAddOn_PropertyChangedEvent", ex);
				}
			}
		}

		/// <summary>
		/// The window check is repeated on every frame because managers can deactivate after the
		/// viewer was registered.
		/// </summary>
		private void imageViewerAddOn_ImageDisplayedEvent(object sender, ImageDisplayedEventArgs e)
		{
			try
			{
				ImageViewerAddOn add = sender as ImageViewerAddOn;
				if (_showOverlay && add != null &&
                    add.WindowInformation != null && add.WindowInformation.WindowId != Guid.Empty &&
                    _activeManagers.Any(manager => manager.LiveWindowIds.Contains(add.WindowInformation.WindowId)))
                {
					DrawOverlay(add, e.ImageTime);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "imageViewerAddOn_ImageDisplayedEvent", ex);
			}
		}

		private void RegisterImageViewerEvents(ImageViewerAddOn imageViewerAddOn)
		{
			try
			{
				imageViewerAddOn.CloseEvent += ImageViewerAddOn_CloseEvent;
				imageViewerAddOn.PropertyChangedEvent += imageViewerAddOn_PropertyChangedEvent;
				imageViewerAddOn.ImageDisplayedEvent += imageViewerAddOn_ImageDisplayedEvent;
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "RegisterImageViewerEvents", ex);
			}
		}

		private void UnregisterImageViewerEvents(ImageViewerAddOn imageViewerAddOn)
		{
			try
			{
				imageViewerAddOn.CloseEvent -= ImageViewerAddOn_CloseEvent;
				imageViewerAddOn.PropertyChangedEvent -= imageViewerAddOn_PropertyChangedEvent;
				imageViewerAddOn.ImageDisplayedEvent -= imageViewerAddOn_ImageDisplayedEvent;
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "UnregisterImageViewerEvents", ex);
			}
		}

		/// <summary>
		/// Needs at least one open form. Off the UI thread it calls itself again through the first
		/// form's blocking Invoke. On the UI thread it fills a black box with alpha 192 of 255,
		/// writes the image time in local time, and docks the bitmap top-left. Drawing errors are
		/// ignored.
		/// </summary>
		private void DrawOverlay(ImageViewerAddOn addOn, DateTime dateTime)
		{
			if (System.Windows.Forms.Application.OpenForms.Count > 0 && _stop == false)
			{
				if (System.Windows.Forms.Application.OpenForms[0].InvokeRequired)
				{
					System.Windows.Forms.Application.OpenForms[0].Invoke(
						new DrawOverlayDelegate(DrawOverlay), addOn, dateTime);
					return;
				}
				try
				{
					using (Bitmap bitmap = new Bitmap(_overlaySize.Width, _overlaySize.Height))
					{
						using (Graphics graphics = Graphics.FromImage(bitmap))
						{
							using (Brush brush = new SolidBrush(Color.FromArgb(192, 0, 0, 0)))
							{
								graphics.FillRectangle(brush, 0, 0, _overlaySize.Width, _overlaySize.Height);
							}
							graphics.DrawString(dateTime.ToLocalTime().ToString(), _overlayFont, Brushes.LightGray, 0, 0);
							addOn.SetOverlay(bitmap, _overlayId, false, false, false, 1.0,
								System.Windows.Forms.DockStyle.Top, System.Windows.Forms.DockStyle.Left, 0.0, 0.0);
						}
					}
				}
				catch
				{
					//Ignore
				}
			}
		}

		/// <summary>
		/// Linear search through up to 50000 IDs.
		/// </summary>
		private bool ExistingAlarm(Guid alarmId)
		{
			var result = _orderedList.Contains(alarmId);
			if (result)
				Logger.LogDebug(3, _className, "ExistingAlarm", "Alarm already exists");
			return result;
		}

		/// <summary>
		/// Runs in three phases. With no active manager and Smart Wall mode, it pushes a view item
		/// to each configured monitor position. With no active manager and floating-window mode, it
		/// opens the window and waits for a manager. Finally, if any manager is active, the alarm
		/// goes to the next one in rotation.
		/// </summary>
		private void ShowAlarm(Alarm alarm)
		{
			try
			{
				if (_activeManagers.Count == 0 &&
				    _settingsObject.SmartWallOrFloatingWindowEnabled == (int) AlarmDisplayLocation.SmartWall &&
				    _settingsObject.SmartWallMonitorFQID != null &&
				    _settingsObject.SmartWallMonitorFQID.Kind == Kind.SmartWallMonitor &&
				    _settingsObject.SmartWallItemConfiguration != null &&
				    _settingsObject.SmartWallItemConfiguration.Count > 0)
				{
                    // Only the first pushed item carries the alarm, as LastAlarmCount 1 and
                    // LastAlarmId0; the rest get 0 and Guid.Empty. The alarm reaches the new
                    // manager when it activates and its remembered IDs are reloaded.
                    bool first = true;
					foreach (var viewItem in _settingsObject.SmartWallItemConfiguration)
					{
						var doc = new XmlDocument();
						// The two templates differ only in the manager type they name, matching
						// the choice made in GenerateViewItemManager.
						if (_wpfItemManagerType != null)
						{
							// AlarmListHeight is written as 0 when the item's ShowAlarmList is
							// false.
							doc.LoadXml($@"<viewitems><viewitem id=""{Guid.NewGuid()}"" displayname=""Alarm Matrix"" shortcut="""" type=""VideoOS.RemoteClient.Application.DRARIVEL.PlatformViewItem, VideoOS.RemoteClient.Application"" smartClientId=""e8ad32cb-b5b2-42fd-8a82-11dd4ed4e45f""><iteminfo id=""{Constants.AlarmMatrixViewItemPlugin.ToString()}"" displayname=""Alarm Matrix"" type=""VideoOS.RemoteClient.Application.DRARIVEL.PlatformViewItem, VideoOS.RemoteClient.Application""><viewitem id=""{Constants.AlarmMatrixViewItemPlugin.ToString()}"" type=""VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.Client.AlarmMatrixViewItemManagerWPF, VideoOS.CustomDevelopment.AlarmMatrix.WPFControls""><properties><property name=""{Constants.PropertyCloseAlarmActionIndex}"" value=""{viewItem.CloseActionIndex}"" /><property name=""{Constants.PropertyToggleAlarms}"" value=""{viewItem.ToggleAlarms}"" /><property name=""{Constants.PropertyViewItemOrientation}"" value=""{(int)viewItem.Orientation}"" /><property name=""{Constants.PropertySplitterPosition}"" value=""{viewItem.SplitterPosition}"" /><property name=""{Constants.PropertyLastAlarmCount}"" value=""{(first ? @"1" : "0")}"" /><property name=""{Constants.PropertyLastAlarmId}0"" value=""{(first ? alarm.EventHeader.ID : Guid.Empty)}"" /><property name=""{Constants.PropertyAlarmListHeight}"" value=""{(viewItem.ShowAlarmList ? viewItem.AlarmListHeight : 0)}"" /></properties></viewitem></iteminfo><properties /></viewitem></viewitems>");
                        }
                        else
                        {
                            doc.LoadXml($@"<viewitems><viewitem id=""{Guid.NewGuid()}"" displayname=""Alarm Matrix"" shortcut="""" type=""VideoOS.RemoteClient.Application.DRARIVEL.PlatformViewItem, VideoOS.RemoteClient.Application"" smartClientId=""e8ad32cb-b5b2-42fd-8a82-11dd4ed4e45f""><iteminfo id=""{Constants.AlarmMatrixViewItemPlugin.ToString()}"" displayname=""Alarm Matrix"" type=""VideoOS.RemoteClient.Application.DRARIVEL.PlatformViewItem, VideoOS.RemoteClient.Application""><viewitem id=""{Constants.AlarmMatrixViewItemPlugin.ToString()}"" type=""VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client.AlarmMatrixViewItemManagerWinForm, VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin""><properties><property name=""{Constants.PropertyCloseAlarmActionIndex}"" value=""{viewItem.CloseActionIndex}"" /><property name=""{Constants.PropertyToggleAlarms}"" value=""{viewItem.ToggleAlarms}"" /><property name=""{Constants.PropertyViewItemOrientation}"" value=""{(int)viewItem.Orientation}"" /><property name=""{Constants.PropertySplitterPosition}"" value=""{viewItem.SplitterPosition}"" /><property name=""{Constants.PropertyLastAlarmCount}"" value=""{(first ? @"1" : "0")}"" /><property name=""{Constants.PropertyLastAlarmId}0"" value=""{(first ? alarm.EventHeader.ID : Guid.Empty)}"" /><property name=""{Constants.PropertyAlarmListHeight}"" value=""{(viewItem.ShowAlarmList ? viewItem.AlarmListHeight : 0)}"" /></properties></viewitem></iteminfo><properties /></viewitem></viewitems>");
                        }

						FQID monMon = _settingsObject.SmartWallMonitorFQID;
						// The XML is applied on the UI thread at the item's Index position, and
						// the message is addressed to the configured monitor.
						ClientControl.Instance.CallOnUiThread(() =>
						{
							var vwacd = new VideoWallApplyXmlCommandData
							{
								Position = viewItem.Index,
								Xml = doc.InnerXml
							};
							EnvironmentManager.Instance.SendMessage(new Message(
								"Control.VideoWallApplyXmlCommand", vwacd),
								monMon);
						});
                        first = false;
                    }
                }
                // The first WaitOne takes the only slot, and the UI-thread callback releases it
                // after sending OpenFloatingWindow and storing _floatingWindow. The second WaitOne
                // therefore blocks this thread until that callback has finished.
                Semaphore pool = new Semaphore(1, 1);
				if (_activeManagers.Count == 0 &&
				    _settingsObject.SmartWallOrFloatingWindowEnabled == (int)AlarmDisplayLocation.FloatingWindow &&
				    _settingsObject.FloatingWindowViewItemFQID != null)
				{
				    // The command needs at least one screen and one window item; otherwise nothing
				    // is opened.
				    var screens = Configuration.Instance.GetItemsByKind(Kind.Screen);
                    var windows = Configuration.Instance.GetItemsByKind(Kind.Window);
                    if (screens != null && screens.Count > 0 && windows != null && windows.Count > 0)
                    {
                        // An out-of-range screen index falls back to the first screen, e.g. index
                        // 2 with two screens uses screens[0].
                        MultiWindowCommandData mcd = new MultiWindowCommandData
                        {
                            MultiWindowCommand = "OpenFloatingWindow",
                            Window = windows[0].FQID,

                            Screen = _settingsObject.FloatingWindowScreenIndex < 0 ||
                                     screens.Count <= _settingsObject.FloatingWindowScreenIndex
                                ? screens[0].FQID
                                : screens[_settingsObject.FloatingWindowScreenIndex].FQID,
                            View = _settingsObject.FloatingWindowViewItemFQID,
                            X = _settingsObject.FloatingWindowXPos,
                            Y = _settingsObject.FloatingWindowYPos,
                            Height = _settingsObject.FloatingWindowHeight,
                            Width = _settingsObject.FloatingWindowWidth
                        };
                        pool.WaitOne();
                        ClientControl.Instance.CallOnUiThread(() =>
                        {
                            var qe = EnvironmentManager.Instance
                            .SendMessage(new Message(
                                "SmartClient.MultiWindowCommand", mcd));
                            if (qe.Count > 0)
                                _floatingWindow = (FQID)qe[0];
                            pool.Release();
                        });
                        pool.WaitOne();
                        pool.Release();
                        // Polls up to 100 × 50 ms, about 5 seconds, for the new window's manager
                        // to raise ManagerActivated; if none arrives in time, the alarm is not
                        // dispatched below.
                        for (var i = 0; i < 100; i++)
                        {
                            if (_activeManagers.Count > 0)
                                break;
                            Thread.Sleep(50);
                        }
                    }
                }
                // Created on every call, so it is disposed whether or not the floating-window
                // branch ran.
                pool.Dispose();
                if (_activeManagers.Count > 0)
				{//Add alarm to a instance of the View Item
                    // With 3 managers and counter 7, the alarm goes to _activeManagers[1].
                    _activeManagers[(counter % _activeManagers.Count)].AddAlarm(alarm);
				    counter++;
                    // Looping sound starts with the first dispatched alarm and keeps playing until
                    // a handler finds no alarm listed.
                    if (_soundIsPlaying == false && _player != null)
				    {
                        _player.PlayLooping();
                        _soundIsPlaying = true;
                    }
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(_className, "ShowAlarm", ex);
			}
		}

		/// <summary>
		/// Same server update as the close action, without the 500 ms display check.
		/// </summary>
		public void CloseAlarm(Guid AlarmId)
		{
			try
			{
				_alarmClientManager.GetAlarmClient(EnvironmentManager.Instance.MasterSite.ServerId).UpdateAlarm(AlarmId, "Closed by Alarm Matrix action", 11, 1, DateTime.Now, "");
				Logger.LogDebug(2, _className, "CloseAlarm", "Alarm closed by Context Menu");
			}
            catch (Exception ex)
			{
				Logger.LogException(_className, "CloseAlarm", ex);
			}
		}

		/// <summary>
		/// Removes the manager and logs an error if it was not registered. It then sums ListCount
		/// over the remaining managers and stops the sound when the total is zero; the floating
		/// window is left open.
		/// </summary>
		public void DeactivateManager(AlarmMatrixViewItemManager manager)
		{
            try
            {
                if (!_activeManagers.Remove(manager))
                {
                    Logger.LogError(_className, "DeactivateManager", "Failed to remove manager");
                }
                else
                {
                    Logger.LogDebug(2, _className, "DeactivateManager",
                        () => $"Manager deactivated. New _activeManagers.Count:{_activeManagers.Count}");
                }
                var count = 0;
                foreach (AlarmMatrixViewItemManager aim in _activeManagers)
                {
                    count += aim.ListCount;
                }
                if (count == 0 && _player != null)
                {
                    _player.Stop();
                    _soundIsPlaying = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "DeactivateManager", ex);
            }
        }
    }
}
