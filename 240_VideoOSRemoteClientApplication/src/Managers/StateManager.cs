/*
 * Keeps one live copy of each UI state type in a dictionary of wrappers, and each wrapper pairs
 * the state object with a save-pending flag. Callers read cloned copies with GetState and hand
 * changed copies back with SetState. Load fills these states from the server's custom setting and
 * from three local-machine setting stores, then starts a timer. The timer tick and the offline
 * pre-project-save event both call Save. Save serializes each SerializedType group to XML and
 * writes it to its store, clearing pending flags only after the write succeeds. Entries that can't
 * be matched to a known state type are kept as raw XML and written back unchanged with their
 * group.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.Common.Windows;
using VideoOS.Shared.ServerAPI;
using System.Timers;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.Diagnostics.Logging;
using System.Diagnostics.CodeAnalysis;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.Common.Configuration;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;


namespace VideoOS.RemoteClient.Application.Managers
{
    public class StateManager : IStateManager, IDisposable
    {
        private IControllerManager _controllerManager;
        /// <summary>
        /// Calls Save on each tick once Load has started it. The tick handler disables it for the
        /// duration of a save.
        /// </summary>
        private Timer _saveTimer;
        /// <summary>
        /// 5 * 60 * 1000 = 300000 ms. Passed as the default when the "StateManagerSaveIntervalInMs"
        /// app setting is read in the constructor.
        /// </summary>
        private const double _defaultPeriodBetweenSave = 5 * 60 * 1000; // 5 minutes

        // To simplify XML changes state type IDs should never change, just add new ones when a new type of state is needed
        // DO NOT CHANGE THIS GUID ID!!!
        internal static Guid StateSettingsId
        {
            // Exposes the same key that this class uses to read and write the ServerGeneral group
            // as a server custom setting.
            get { return _userStatesGuid; }
        }
        /// <summary>
        /// Key of the server custom setting that holds the ServerGeneral group. Also stamped into
        /// offline data as ServerGeneralId.
        /// </summary>
        private static readonly Guid _userStatesGuid = new Guid("2D8AD90C-3D2D-4bca-869B-49B2EBDDC1CD");
        /// <summary>
        /// One key shared by all three local stores. Which store is meant depends only on the
        /// LocalSettingManager method called (global, user or user-server).
        /// </summary>
        private readonly string _localMachineSettingsId = "StateManagerData";

        /// <summary>
        /// Raised synchronously from SetState while _lockStatesObject is held. Handlers therefore
        /// run on the caller's thread, and another thread trying to read states waits until they
        /// return.
        /// </summary>
        public event EventHandler<StateChangedEventArgs> StateChanged;
        /// <summary>
        /// Raised once per Load, after every source has been applied and before the save timer
        /// starts.
        /// </summary>
        public event EventHandler StatesLoaded;

        /// <summary>
        /// One wrapper per state type. SetState and SetStateAsNonDirty replace the whole wrapper
        /// rather than mutating it, which is what lets _writtenWrappers tell old and new values
        /// apart.
        /// </summary>
        private Dictionary<StateTypes, StateWrapper> _states = new Dictionary<StateTypes, StateWrapper>();
        /// <summary>
        /// Raw State nodes per group that no known type could take. SerializeData appends them to
        /// every output of that group, so entries this build can't read survive a save.
        /// </summary>
        private Dictionary<SerializedType, List<XmlNode>> _unknownServerStates = new Dictionary<SerializedType, List<XmlNode>>();
        /// <summary>
        /// For each group, the wrapper instances included in the last serialization of _states.
        /// ClearSavePendingFlags clears only those. A wrapper created by SetState after
        /// serialization keeps its flag until the next successful save.
        /// </summary>
        private Dictionary<SerializedType, HashSet<StateWrapper>> _writtenWrappers = new Dictionary<SerializedType, HashSet<StateWrapper>>();

        /// <summary>
        /// Three locks. _lockSaveObject serializes whole Save runs. _lockStatesObject guards
        /// _states and _writtenWrappers. _lockUnknownServerStatesObject guards
        /// _unknownServerStates. SerializeData releases the states lock before taking the
        /// unknown-states lock, so it never holds both at once.
        /// </summary>
        private object _lockSaveObject = new object();
        private object _lockStatesObject = new object();
        private object _lockUnknownServerStatesObject = new object();

        /// <summary>
        /// Registers the default states, sizes the timer and hooks the offline pre-save event. The
        /// timer does not start here; Load starts it. The controller manager must expose
        /// ApplicationController.OfflineManager, or the subscription throws.
        /// </summary>
        public StateManager(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            // Runs after _controllerManager is assigned because AddStates passes it to
            // NewTimelineState.
            AddStates();
            double saveInterval = System.Configuration.ConfigurationManager.AppSettings.GetDoubleValueOrDefault("StateManagerSaveIntervalInMs", _defaultPeriodBetweenSave);
            _saveTimer = new Timer(saveInterval);
            _saveTimer.Elapsed += _saveTimer_Elapsed;
            _controllerManager.ApplicationController.OfflineManager.PreProjectSaveEvent += OfflineManager_PreProjectSaveEvent;
        }

        /// <summary>
        /// Leaves _controllerManager and _saveTimer null and registers no states. Only the
        /// dictionaries from the field initializers exist.
        /// </summary>
        internal StateManager() { }

        /// <summary>
        /// Unhooks and stops the timer, then unsubscribes from the offline manager. The null checks
        /// let this run on an instance built with the parameterless constructor.
        /// </summary>
        public void Dispose()
        {
            if (_saveTimer != null)
            {
                _saveTimer.Elapsed -= _saveTimer_Elapsed;
                _saveTimer.Stop();
            }
            if (_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.OfflineManager != null)
                _controllerManager.ApplicationController.OfflineManager.PreProjectSaveEvent -= OfflineManager_PreProjectSaveEvent;
        }

        /// <summary>
        /// Gets the current state of the given type of state, null if it does not exist
        /// </summary>
        public StateBase GetState(StateTypes stateType)
        {
            // Returns a clone, so a caller's edits do not reach the stored state until it is
            // passed to SetState.
            lock (_lockStatesObject)
            {
                StateWrapper existingState;
                if (_states.TryGetValue(stateType, out existingState))
                {
                    StateBase stateClone = (StateBase)existingState.State.Clone();
                    // The copy starts non-dirty. Handing it straight back to SetState therefore
                    // schedules no save unless IsDirty has been set since.
                    stateClone.IsDirty = false;
                    return stateClone;
                }
            }
            // Null for any type the dictionary doesn't hold. Those are the types not registered by
            // AddStates.
            return null;
        }

        /// <summary>
        /// Sets the given state to non-dirty, effectively ignoring changes
        /// </summary>
        public void SetStateAsNonDirty(StateBase state)
        {
            // Stores a clone with SavePending false and raises no event. Because the wrapper is
            // replaced, a still-pending save for this type is dropped. The group is then written
            // only if another state in it is pending.
            lock (_lockStatesObject)
            {
                // Cloning keeps later changes to the caller's object from leaking into the stored
                // copy.
                StateWrapper newWrapper = new StateWrapper((StateBase)state.Clone());
                _states[state.StateType] = newWrapper;
                newWrapper.SavePending = false;
                newWrapper.State.IsDirty = false;
            }
        }

        /// <summary>
        /// Sets the given state as dirty, which will save the state when the save period is entered
        /// </summary>
        public void SetState(StateBase state)
        {
            // Always replaces the stored copy with a clone. Only a dirty state is marked pending
            // and announced. A non-dirty SetState creates a wrapper with SavePending false,
            // cancelling any save still pending for the earlier value of this type.
            lock (_lockStatesObject)
            {
                StateWrapper newWrapper = new StateWrapper((StateBase)state.Clone());
                _states[state.StateType] = newWrapper;
                if (state.IsDirty)
                {
                    newWrapper.SavePending = true;
                    newWrapper.State.IsDirty = false;
                    // The dictionary already holds the new wrapper, so a handler calling GetState
                    // sees the new value.
                    FireStateChanged(new StateChangedEventArgs(state.StateType));
                    // Clears the caller's flag, so passing the same object again without new edits
                    // is not saved twice.
                    state.IsDirty = false;
                }
            }
        }

        /// <summary>
        /// Makes its own server request rather than reading the cached StateUserData that Load
        /// uses. True only when the returned setting carries XML.
        /// </summary>
        public bool IsGeneralStatesAvailableOnServer()
        {
            CustomSetting customSettings = _controllerManager.ServerCommandController.GetCustomSettingDataUser2(_userStatesGuid, true);
            if (customSettings != null && customSettings.CustomSettingData != null && customSettings.CustomSettingData.CustomSettingDataXml != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds fresh default states rather than using the live ones, and sets their last
        /// selected view. It then serializes the ServerGeneral group with force. Unknown
        /// ServerGeneral nodes kept from loading are appended too, because SerializeData adds them
        /// whatever dictionary it is given.
        /// </summary>
        public void ExportCustomSettingDataUser(Guid selectedViewId, out Guid customSettingsId, out CustomSettingData customSettingData)
        {
            // false selects the defaults for a project that is not new.
            var states = CreateOfflineDefaultStates(false);
            // If LastSelectedState is empty, update it with current view
            if (states.ContainsKey(StateTypes.LastSelectedViewState))
            {
                // The "as" cast gives null if the stored state is not a LastSelectedViewState, and
                // then the view id is left alone.
                var lastSelectedViewState = states[StateTypes.LastSelectedViewState].State as LastSelectedViewState;
                if (lastSelectedViewState != null)
                    lastSelectedViewState.ViewId = selectedViewId;
            }

            // Force is needed because fresh wrappers are never pending. Passing a dictionary other
            // than _states leaves _writtenWrappers untouched.
            var node = SerializeData(states, SerializedType.ServerGeneral, true);
            if (node != null)
            {
                CustomSettingData serverData = new CustomSettingData();
                serverData.CustomSettingDataXml = node;
                serverData.DataVersion = 1;
                customSettingsId = _userStatesGuid;
                customSettingData = serverData;
            }
            else
            {
                customSettingsId = Guid.Empty;
                customSettingData = null;
            }
        }

        /// <summary>
        /// Produces all four groups from fresh offline defaults, each serialized with force so none
        /// is null. Both local user ids reuse the same settings key.
        /// </summary>
        internal OfflineStateManagerData CreateOfflineDefaults(bool newOfflineProject, Guid selectedViewId)
        {
            OfflineStateManagerData newData = new OfflineStateManagerData();
            newData.ServerGeneralId = _userStatesGuid;
            newData.LocalMachineGeneralId = _localMachineSettingsId;
            newData.LocalMachineUserId = _localMachineSettingsId;
            var states = CreateOfflineDefaultStates(newOfflineProject);
            // Unlike ExportCustomSettingDataUser, an empty view id keeps whatever view
            // LoadOfflineDefaults set.
            if (selectedViewId != Guid.Empty)
            {
                // If LastSelectedState is empty, update it with current view
                if (states.ContainsKey(StateTypes.LastSelectedViewState))
                {
                    var lastSelectedViewState = states[StateTypes.LastSelectedViewState].State as LastSelectedViewState;
                    if (lastSelectedViewState != null)
                        lastSelectedViewState.ViewId = selectedViewId;
                }
            }
            // Each group also carries the unknown nodes kept for it from loading.
            newData.ServerGeneral = SerializeData(states, SerializedType.ServerGeneral, true);
            newData.LocalMachineGeneral = SerializeData(states, SerializedType.LocalMachineGeneral, true);
            newData.LocalMachineUser = SerializeData(states, SerializedType.LocalMachineUser, true);
            newData.LocalMachineServerUser = SerializeData(states, SerializedType.LocalMachineUserServer, true);
            return newData;
        }

        /// <summary>
        /// Runs on a thread-pool thread. Disabling the timer keeps a slow save from overlapping the
        /// next tick. Re-enabling after the catch keeps the timer running even when a save throws,
        /// and restarts the interval.
        /// </summary>
        private void _saveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _saveTimer.Enabled = false;
            try
            {
                Save();
            }
            catch (Exception ex)
            {
                // Only the exception message is logged.
                ILog logger = LogManager.GetLogger("ClientLogger");
                if (logger != null) logger.LogError("StateManager: While saving states on timer the following error occured:" + ex.Message);
            }
            _saveTimer.Enabled = true;
        }

        /// <summary>
        /// Before an offline project is saved, NewTimelineState is re-stored with its pending flag
        /// dropped. Then every group is saved, the server included. The timeline state is still
        /// written if another state in its group is pending, because groups are serialized whole.
        /// </summary>
        private void OfflineManager_PreProjectSaveEvent(object sender, EventArgs e)
        {
            if (_states.ContainsKey(StateTypes.NewTimelineState))
                SetStateAsNonDirty(_states[StateTypes.NewTimelineState].State);

            Save();
        }

        /// <summary>
        /// Writes the server group first, then the local general, user and user-server groups. Each
        /// write happens only when its group has a pending state. The lock keeps a timer tick and
        /// the pre-save event from saving at once. With serverIsAvailable false, the server group
        /// keeps its pending flags for a later call.
        /// </summary>
        internal void Save(bool serverIsAvailable = true)
        {
            lock (_lockSaveObject)
            {
                // No catch wraps the server write. An exception thrown while it runs leaves Save
                // before any local group is written.
                if (serverIsAvailable)
                    SaveUserStatesToServer();
                SaveGeneralStatesToLocalMachine();
                SaveUserStatesToLocalMachine();
                SaveUserServerStatesToLocalMachine();
            }
        }

        /// <summary>
        /// Handlers run synchronously on the caller's thread.
        /// </summary>
        private void FireStateChanged(StateChangedEventArgs args)
        {
            if (StateChanged != null)
                StateChanged(this, args);
        }

        /// <summary>
        /// Sends nothing when no ServerGeneral state is pending. Flags are cleared only on an Ok
        /// result, so any other result leaves them set and the next tick sends again.
        /// </summary>
        private void SaveUserStatesToServer()
        {
            var node = SerializeData(_states, SerializedType.ServerGeneral);
            if (node != null)
            {
                CustomSettingData serverData = new CustomSettingData();
                serverData.CustomSettingDataXml = node;
                serverData.DataVersion = 1;
                SetCustomSettingResultType result = _controllerManager.ServerCommandController.SetCustomSettingDataUser2(_userStatesGuid, serverData, true, true);
                if (result == SetCustomSettingResultType.Ok)
                    ClearSavePendingFlags(SerializedType.ServerGeneral);
            }
        }

        /// <summary>
        /// The node is re-parsed into its own XmlDocument because the setting API takes a document.
        /// Flags clear only if both the set and the persist succeed. A failure is logged and leaves
        /// the flags, so the next tick retries.
        /// </summary>
        private void SaveGeneralStatesToLocalMachine()
        {
            var node = SerializeData(_states, SerializedType.LocalMachineGeneral);
            if (node != null)
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(node.OuterXml);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SetGlobalSetting(_localMachineSettingsId, xmlDoc);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SaveSettings();
                    ClearSavePendingFlags(SerializedType.LocalMachineGeneral);
                }
                catch (Exception e)
                {
                    ILog logger = LogManager.GetLogger("ClientLogger");
                    if (logger != null) logger.LogError("StateManager: While saving GeneralStatesToLocalMachine the following error occured:" + e.Message);
                }
            }
        }

        /// <summary>
        /// Same pattern as the general save, but for the per-user local store.
        /// </summary>
        private void SaveUserStatesToLocalMachine()
        {
            XmlNode node = SerializeData(_states, SerializedType.LocalMachineUser);
            if (node != null)
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(node.OuterXml);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SetUserSetting(_localMachineSettingsId, xmlDoc);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SaveSettings();
                    ClearSavePendingFlags(SerializedType.LocalMachineUser);
                }
                catch (Exception e)
                {
                    ILog logger = LogManager.GetLogger("ClientLogger");
                    if (logger != null) logger.LogError("StateManager: While saving UserStatesToLocalMachine the following error occured:" + e.Message);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SaveUserServerStatesToLocalMachine()
        {
            var node = SerializeData(_states, SerializedType.LocalMachineUserServer);
            if (node != null)
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(node.OuterXml);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SetUserServerSetting(_localMachineSettingsId, xmlDoc);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SaveSettings();
                    ClearSavePendingFlags(SerializedType.LocalMachineUserServer);
                }
                catch (Exception e)
                {
                    ILog logger = LogManager.GetLogger("ClientLogger");
                    if (logger != null) logger.LogError("StateManager: While saving UserServerStatesToLocalMachine the following error occured:" + e.Message);
                }
            }
        }

        /// <summary>
        /// Writes a &lt;States&gt; root holding one &lt;State stateType="..." version="2"&gt;
        /// element per entry of the requested group, then appends that group's unknown nodes, and
        /// re-parses the result. The whole group is written whenever any member is pending. For
        /// example, if one of three states in a group is pending, all three are serialized, since
        /// each group is stored as a single document.
        /// </summary>
        private XmlNode SerializeData(Dictionary<StateTypes, StateWrapper> states, SerializedType type, bool force = false)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.NewLineChars = Environment.NewLine;
                // Entitizing newlines keeps line breaks inside text and attribute values intact
                // when the indented document is read back.
                settings.NewLineHandling = NewLineHandling.Entitize;
                settings.NewLineOnAttributes = true;
                settings.Indent = true;
                // This is the static XmlWriter.Create, reached through the derived type.
                XmlWriter writer = XmlTextWriter.Create(memoryStream, settings);
                // The declaration is written with standalone="yes".
                writer.WriteStartDocument(true);
                writer.WriteStartElement("States");
                bool savingNeeded = false;

                lock (_lockStatesObject)
                {
                    // Collects the exact wrapper instances written so ClearSavePendingFlags can
                    // match them by reference.
                    HashSet<StateWrapper> written = new HashSet<StateWrapper>();
                    foreach (StateTypes key in states.Keys)
                    {
                        if (states[key].State.SerializedType == type)
                        {
                            written.Add(states[key]);
                            if (states[key].SavePending)
                                savingNeeded = true;
                            writer.WriteStartElement("State");
                            writer.WriteAttributeString("stateType", key.ToString());
                            // The loaders in this class do not read the version attribute.
                            writer.WriteAttributeString("version", "2");
                            states[key].State.Serialize(writer, false);
                            writer.WriteEndElement();
                        }
                    }
                    // Only serializing the live dictionary updates the written set. Export and
                    // offline serializations therefore never clear live pending flags.
                    if (states == _states)
                        _writtenWrappers[type] = written;
                }

                // Unknown nodes follow the known states, in the order they were read.
                lock (_lockUnknownServerStatesObject)
                {
                    List<XmlNode> unknownStatesForType;
                    if (_unknownServerStates.TryGetValue(type, out unknownStatesForType))
                    {
                        foreach (XmlNode node in unknownStatesForType)
                        {
                            writer.WriteRaw(node.OuterXml);
                        }
                    }
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                // Rewinds the stream so the document is read from the start.
                memoryStream.Position = 0;
                XmlDocument doc = new XmlDocument();
                doc.Load(memoryStream);
                // Without force and with nothing pending, the result is null, which callers treat
                // as nothing to save.
                if (savingNeeded || force)
                {
                    // Returns the root element of the freshly parsed document.
                    return doc.SelectSingleNode("States");
                }

                return null;
            }
        }


        /// <summary>
        /// Resets PanelStates, then applies the server, local general, local user and local
        /// user-server sources in that order. Each source deserializes into the existing state
        /// objects, so a type found in several sources is deserialized once per source.
        /// Deserializing does not set SavePending, so loaded values are not saved back until
        /// changed. Unknown nodes are only ever added here; Reset clears them.
        /// </summary>
        internal void Load()
        {
            // Replaces PanelStates with a new default before any source is applied.
            RestoreDefaultValues();
            LoadServerUserStates();
            LoadGeneralStatesFromLocalMachine();
            LoadUserStatesFromLocalMachine();
            LoadUserServerStatesFromLocalMachine();
            if (StatesLoaded != null)
                StatesLoaded(this, new EventArgs());
            // From here on, the timer triggers periodic saves.
            _saveTimer.Start();
        }

        /// <summary>
        /// Returns to the registered defaults and stops the timer; Load must run again to restart
        /// it. Old entries in _writtenWrappers refer to discarded wrappers, so they match nothing
        /// afterwards.
        /// </summary>
        internal void Reset()
        {
            lock (_lockStatesObject)
            {
                _states.Clear();
            }
            _saveTimer.Stop();
            _unknownServerStates.Clear();
            // Runs after Clear because AddStates uses Dictionary.Add, which throws on a duplicate
            // key.
            AddStates();
        }

        /// <summary>
        /// Keeps nodes per group in read order, so they are written back in that same order.
        /// </summary>
        private void AddUnknownState(SerializedType type, XmlNode xmlNode)
        {
            lock (_lockUnknownServerStatesObject)
            {
                if (_unknownServerStates.ContainsKey(type))
                {
                    _unknownServerStates[type].Add(xmlNode);
                }
                else
                {
                    List<XmlNode> list = new List<XmlNode>();
                    list.Add(xmlNode);
                    _unknownServerStates.Add(type, list);
                }
            }
        }

        /// <summary>
        /// PanelStates is the only state reset here. All other states keep their current objects
        /// and are only deserialized over.
        /// </summary>
        private void RestoreDefaultValues()
        {
            _states[StateTypes.PanelStates] = new StateWrapper(new PanelStates());
        }

        /// <summary>
        /// For each States/State node, the stateType attribute is parsed to the enum. A known type
        /// not yet loaded from this source is deserialized, and later duplicates of it are skipped
        /// and lost. A node with no attribute or an unrecognized name goes to the unknown list. A
        /// failed Deserialize is swallowed and its node is neither loaded nor kept. Example: nodes
        /// "TimelineState" then "Foo" load the first and keep the second raw.
        /// </summary>
        private void LoadUserStatesFromLocalMachine()
        {
            try
            {
                HashSet<StateTypes> loadedStates = new HashSet<StateTypes>();
                var xmlDoc = _controllerManager.ApplicationController.Configuration.LocalSettingManager.GetUserSetting(_localMachineSettingsId);
                if (xmlDoc != null)
                {
                    XmlNodeList nodes = xmlDoc.SelectNodes("States/State");
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            try
                            {
                                var typeString = node.Attributes["stateType"].InnerText;
                                // Enum.Parse also accepts numeric text. A number with no
                                // registered wrapper then falls through TryGetValue to the unknown
                                // list.
                                StateTypes type = (StateTypes)Enum.Parse(typeof(StateTypes), typeString);
                                lock (_lockStatesObject)
                                {
                                    StateWrapper state;
                                    if (_states.TryGetValue(type, out state))
                                    {
                                        if (!loadedStates.Contains(type))
                                        {
                                            try
                                            {
                                                state.State.Deserialize(node);
                                                // The type is marked only after a successful
                                                // Deserialize, so a later duplicate node can still
                                                // load it.
                                                loadedStates.Add(type);
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                    else
                                    {
                                        AddUnknownState(SerializedType.LocalMachineUser, node);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                AddUnknownState(SerializedType.LocalMachineUser, node);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ILog logger = LogManager.GetLogger("ClientLogger");
                if (logger != null) logger.LogError("StateManager: While loading UserStatesFromLocalmachine the following error occured:" + e.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LoadUserServerStatesFromLocalMachine()
        {
            try
            {
                HashSet<StateTypes> loadedStates = new HashSet<StateTypes>();
                XmlDocument xmlDoc = _controllerManager.ApplicationController.Configuration.LocalSettingManager.GetUserServerSetting(_localMachineSettingsId);
                if (xmlDoc != null)
                {
                    XmlNodeList nodes = xmlDoc.SelectNodes("States/State");
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            try
                            {
                                var typeString = node.Attributes["stateType"].InnerText;
                                StateTypes type = (StateTypes)Enum.Parse(typeof(StateTypes), typeString);
                                lock (_lockStatesObject)
                                {
                                    StateWrapper state;
                                    if (_states.TryGetValue(type, out state))
                                    {
                                        if (!loadedStates.Contains(type))
                                        {
                                            try
                                            {
                                                state.State.Deserialize(node);
                                                loadedStates.Add(type);
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                    else
                                    {
                                        AddUnknownState(SerializedType.LocalMachineUserServer, node);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                AddUnknownState(SerializedType.LocalMachineUserServer, node);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ILog logger = LogManager.GetLogger("ClientLogger");
                if (logger != null) logger.LogError("StateManager: While loading UserServerStatesFromLocalmachine the following error occured:" + e.Message);
            }
        }

        /// <summary>
        /// Same per-node handling as the user loader, reading the machine-wide store.
        /// </summary>
        private void LoadGeneralStatesFromLocalMachine()
        {
            try
            {
                HashSet<StateTypes> loadedStates = new HashSet<StateTypes>();
                XmlDocument xmlDoc = _controllerManager.ApplicationController.Configuration.LocalSettingManager.GetGlobalSetting(_localMachineSettingsId);
                if (xmlDoc != null)
                {
                    XmlNodeList nodes = xmlDoc.SelectNodes("States/State");
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            try
                            {
                                var typeString = node.Attributes["stateType"].InnerText;
                                StateTypes type = (StateTypes)Enum.Parse(typeof(StateTypes), typeString);
                                lock (_lockStatesObject)
                                {
                                    StateWrapper state;
                                    if (_states.TryGetValue(type, out state))
                                    {
                                        if (!loadedStates.Contains(type))
                                        {
                                            try
                                            {
                                                state.State.Deserialize(node);
                                                loadedStates.Add(type);
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                    else
                                    {
                                        AddUnknownState(SerializedType.LocalMachineGeneral, node);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                AddUnknownState(SerializedType.LocalMachineGeneral, node);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ILog logger = LogManager.GetLogger("ClientLogger");
                if (logger != null) logger.LogError("StateManager: While loading GeneralStatesFromLocalmachine the following error occured:" + e.Message);
            }
        }

        /// <summary>
        /// Reads the StateUserData already held by SystemInformation instead of asking the server.
        /// The "State" path is relative to the stored States root written by
        /// SaveUserStatesToServer. Unlike the local loaders, no outer catch wraps reading the
        /// setting, so an exception there propagates out of Load.
        /// </summary>
        private void LoadServerUserStates()
        {
            CustomSetting customSettings = _controllerManager.ApplicationController.SystemInformation.StateUserData;
            HashSet<StateTypes> loadedStates = new HashSet<StateTypes>();
            if (customSettings != null && customSettings.CustomSettingData != null && customSettings.CustomSettingData.CustomSettingDataXml != null)
            {
                var nodes = customSettings.CustomSettingData.CustomSettingDataXml.SelectNodes("State");
                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        try
                        {
                            var typeString = node.Attributes["stateType"].InnerText;
                            StateTypes type = (StateTypes)Enum.Parse(typeof(StateTypes), typeString);
                            lock (_lockStatesObject)
                            {
                                StateWrapper state;
                                if (_states.TryGetValue(type, out state))
                                {
                                    if (!loadedStates.Contains(type))
                                    {
                                        try
                                        {
                                            state.State.Deserialize(node);
                                            loadedStates.Add(type);
                                        }
                                        catch (Exception)
                                        {
                                            // parsing of state failed - ignore
                                        }
                                    }
                                }
                                else
                                {
                                    AddUnknownState(SerializedType.ServerGeneral, node);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            AddUnknownState(SerializedType.ServerGeneral, node);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every state of the given type that was last serialized is cleared, including states that were not pending.
        /// </summary>
        private void ClearSavePendingFlags(SerializedType type)
        {
            // With no written set recorded for the group, the method returns. Example: wrapper A
            // is serialized while pending, then SetState replaces it with pending A' during the
            // server call. After Ok, A is gone from _states and A' is not in the written set, so
            // A' stays pending and is saved on the next tick.
            lock (_lockStatesObject)
            {
                HashSet<StateWrapper> written;
                if (!_writtenWrappers.TryGetValue(type, out written))
                    return;
                foreach (StateWrapper stateWrapper in _states.Values)
                {
                    if (stateWrapper.State.SerializedType == type && written.Contains(stateWrapper))
                    {
                        stateWrapper.SavePending = false;
                    }
                }
            }
        }

        /// <summary>
        /// Must run only on an empty dictionary, since Add throws on a duplicate key.
        /// ReportViewerWorkspaceState is registered here but not in the offline defaults.
        /// </summary>
        private void AddStates()
        {
            lock (_lockStatesObject)
            {
                _states.Add(StateTypes.ApplicationMode, new StateWrapper(new ApplicationModeState()));
                _states.Add(StateTypes.PaneState, new StateWrapper(new PaneStates()));
                _states.Add(StateTypes.TimelineState, new StateWrapper(new TimelineState()));
                _states.Add(StateTypes.SequencePreviewState, new StateWrapper(new SequencePreviewState()));
                _states.Add(StateTypes.CentralizedSearchState, new StateWrapper(new CentralizedSearchState()));
                _states.Add(StateTypes.SettingsDialogState, new StateWrapper(new DialogState(StateTypes.SettingsDialogState)));
                _states.Add(StateTypes.NotificationDialogState, new StateWrapper(new DialogState(StateTypes.NotificationDialogState)));
                _states.Add(StateTypes.ExportDialogState, new StateWrapper(new DialogState(StateTypes.ExportDialogState)));
                _states.Add(StateTypes.RetrieveEdgeDialog, new StateWrapper(new DialogState(StateTypes.RetrieveEdgeDialog)));

                _states.Add(StateTypes.PanelStates, new StateWrapper(new PanelStates()));
                _states.Add(StateTypes.LastSelectedViewState, new StateWrapper(new LastSelectedViewState()));
                _states.Add(StateTypes.WorkspaceModeState, new StateWrapper(new WorkspaceModeState()));
                _states.Add(StateTypes.AddDatabaseDialogState, new StateWrapper(new AddDatabaseDialogState()));

                _states.Add(StateTypes.ReportViewerWorkspaceState, new StateWrapper(new ReportViewerState()));
                _states.Add(StateTypes.NewTimelineState, new StateWrapper(new NewTimelineState(_controllerManager)));
            }
        }

        /// <summary>
        /// Builds a standalone dictionary, unrelated to _states, and applies LoadOfflineDefaults to
        /// each entry. ReportViewerWorkspaceState is left out, and NewTimelineState gets no
        /// controller manager. No wrapper is pending, so callers must serialize with force.
        /// </summary>
        private Dictionary<StateTypes, StateWrapper> CreateOfflineDefaultStates(bool newOfflineProject)
        {
            var states = new Dictionary<StateTypes, StateWrapper>();
            states.Add(StateTypes.ApplicationMode, new StateWrapper(new ApplicationModeState(newOfflineProject)));
            states.Add(StateTypes.PaneState, new StateWrapper(new PaneStates()));
            states.Add(StateTypes.TimelineState, new StateWrapper(new TimelineState()));
            states.Add(StateTypes.SequencePreviewState, new StateWrapper(new SequencePreviewState()));
            states.Add(StateTypes.CentralizedSearchState, new StateWrapper(new CentralizedSearchState()));
            states.Add(StateTypes.SettingsDialogState, new StateWrapper(new DialogState(StateTypes.SettingsDialogState)));
            states.Add(StateTypes.NotificationDialogState, new StateWrapper(new DialogState(StateTypes.NotificationDialogState)));
            states.Add(StateTypes.ExportDialogState, new StateWrapper(new DialogState(StateTypes.ExportDialogState)));
            states.Add(StateTypes.RetrieveEdgeDialog, new StateWrapper(new DialogState(StateTypes.RetrieveEdgeDialog)));
            states.Add(StateTypes.PanelStates, new StateWrapper(new PanelStates()));
            states.Add(StateTypes.LastSelectedViewState, new StateWrapper(new LastSelectedViewState()));
            states.Add(StateTypes.WorkspaceModeState, new StateWrapper(new WorkspaceModeState(newOfflineProject)));
            states.Add(StateTypes.AddDatabaseDialogState, new StateWrapper(new AddDatabaseDialogState()));
            states.Add(StateTypes.NewTimelineState, new StateWrapper(new NewTimelineState(null)));

            foreach (StateWrapper state in states.Values)
            {
                state.State.LoadOfflineDefaults();
            }

            return states;
        }

        /// <summary>
        /// Declares no equality members, so the HashSets in this class compare wrappers by
        /// reference. Because State has a private setter, a new value always means a new wrapper.
        /// </summary>
        private class StateWrapper
        {
            public StateWrapper(StateBase state)
            {
                State = state;
                SavePending = false;
            }

            public StateBase State { get; private set;  }
            public bool SavePending { get; set; }
        }
    }
}
