/*
 * Keeps one in-memory copy of each registered UI state, hands out clones and accepts replacements,
 * and persists them as XML to four destinations chosen by each state's SerializedType: a per-user
 * custom setting on the server, plus the global, user and user-server scopes of the local settings
 * store. Load fills the registered states from all four sources and then starts a timer whose
 * ticks call Save; the offline manager's pre-project-save event also calls Save. SetState marks a
 * replaced state as save-pending, SerializeData writes a destination only when something there is
 * pending or the write is forced, and ClearSavePendingFlags clears the flags of the wrappers
 * actually written once the store succeeds. State nodes that cannot be matched to a registered
 * type are kept per destination and written back unchanged on later saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Timers;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers.OfflineManagers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Managers.StateManagers
{
    public class StateManager : IStateManager, IDisposable
    {
        [NotNull]
        private readonly IControllerManager _controllerManager;
        /// <summary>
        /// Id of the per-user custom setting on the server that holds all ServerGeneral states;
        /// also used as ServerGeneralId in offline defaults and exposed through StateSettingsId.
        /// </summary>
        private static readonly Guid _userStatesGuid = new Guid("2D8AD90C-3D2D-4bca-869B-49B2EBDDC1CD");

        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Pairs the stored state copy with its save-pending flag. The class overrides no equality,
        /// so the HashSets in _writtenWrappers compare wrappers by reference, and replacing a state
        /// with a new wrapper makes it a different entry.
        /// </summary>
        private class StateWrapper
        {
            public StateWrapper(StateBase state)
            {
                State = state;
                SavePending = false;
            }

            public StateBase State { get; private set; }
            public bool SavePending { get; set; }
        }

        /// <summary>
        /// One wrapper per registered state type; guarded by _lockStatesObject. Filled by
        /// AddStates, so only the types listed there can be loaded into.
        /// </summary>
        private Dictionary<StateTypes, StateWrapper> _states = new Dictionary<StateTypes, StateWrapper>();
        /// <summary>
        /// Raw State nodes read from a destination that could not be parsed or matched to a
        /// registered type, kept by destination so SerializeData can append them and they are not
        /// lost on the next save.
        /// </summary>
        private Dictionary<SerializedType, List<XmlNode>> _unknownServerStates = new Dictionary<SerializedType, List<XmlNode>>();
        /// <summary>
        /// For each destination, the set of wrappers the last serialization of the live _states
        /// wrote; read by ClearSavePendingFlags so only what was actually saved loses its pending
        /// flag.
        /// </summary>
        private Dictionary<SerializedType, HashSet<StateWrapper>> _writtenWrappers = new Dictionary<SerializedType, HashSet<StateWrapper>>();

        private Timer _saveTimer;
        private bool _disposed;
        /// <summary>
        /// Serializes whole Save calls, so a timer tick and a pre-project save cannot write the
        /// same destinations at the same time.
        /// </summary>
        private object _lockSaveObject = new object();
        /// <summary>
        /// Guards _states and _writtenWrappers.
        /// </summary>
        private object _lockStatesObject = new object();
        private object _lockUnknownServerStatesObject = new object();
        /// <summary>
        /// Key under which the XML is stored in each of the three local settings scopes (global,
        /// user, user-server).
        /// </summary>
        private readonly String _localMachineSettingsId = "StateManagerData";

        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler StatesLoaded;

        public StateManager([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck(); 
            _controllerManager = controllerManager;
            AddStates();
            // The timer is created stopped; Load starts it, so no periodic save runs before states
            // have been loaded.
            _saveTimer = new Timer(ClientApplicationConfiguration.StateManagerSaveIntervalInMs);
            _saveTimer.Elapsed += _saveTimer_Elapsed;
            // Subscribed here and removed in Dispose; the handler forces a save when the offline
            // project is unsaved.
            _controllerManager.ApplicationController.OfflineManager.PreProjectSaveEvent += OfflineManager_PreProjectSaveEvent;
        }

        /// <summary>
        /// To be used in testing with mocking environment
        /// </summary>
        internal StateManager()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once: _disposed makes later calls no-ops. The null checks cover an instance built
        /// with the parameterless constructor, where neither the timer nor the controller manager
        /// is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;
                if (_saveTimer != null)
                {
                    // The handler is detached before stopping, so a tick raised after Stop does
                    // not reach Save.
                    _saveTimer.Elapsed -= _saveTimer_Elapsed;
                    _saveTimer.Stop();
                    _saveTimer.Dispose();
                }

                if (_controllerManager != null)
                {
                    _controllerManager.ApplicationController.OfflineManager.PreProjectSaveEvent -= OfflineManager_PreProjectSaveEvent;
                }
            }
        }

        /// <summary>
        /// Returns a copy of the state that is IsDirty = false
        /// </summary>
        public StateBase GetState(StateTypes stateType)
        {
            // Returns null when the type was never registered. The clone keeps callers from
            // changing the stored copy; they must pass a changed copy back through SetState for it
            // to be stored and saved.
            lock (_lockStatesObject)
            {
                StateWrapper stateWrapper;
                if (_states.TryGetValue(stateType, out stateWrapper))
                {
                    var clonedState = (StateBase)stateWrapper.State.Clone();
                    clonedState.IsDirty = false;
                    return clonedState;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the state as non-dirty (i.e. not save) - used if a code path registers an overall change instead of a detail change
        /// </summary>
        public void SetStateAsNonDirty(StateBase state)
        {
            lock (_lockStatesObject)
            {
                // Stores a fresh wrapper with no pending flag and raises no StateChanged, so the
                // change is only written when another pending state of the same destination or a
                // forced save causes that destination to be serialized. The caller's object keeps
                // its IsDirty value.
                var newStateWrapper = new StateWrapper((StateBase)state.Clone());
                _states[state.StateType] = newStateWrapper;
                newStateWrapper.SavePending = false;
                newStateWrapper.State.IsDirty = false;
            }
        }

        public void SetState(StateBase state)
        {
            lock (_lockStatesObject)
            {
                // A clone is stored, so later edits to the caller's object do not reach the stored
                // copy. The new wrapper also is not in _writtenWrappers, so a save already in
                // progress will not clear its pending flag.
                var newStateWrapper = new StateWrapper((StateBase)state.Clone());
                _states[state.StateType] = newStateWrapper;
                // A clean state replaces the stored copy silently and is not marked for saving.
                if (state.IsDirty)
                {
                    newStateWrapper.SavePending = true;
                    newStateWrapper.State.IsDirty = false;
                    // Handlers run while _lockStatesObject is held; calls back into GetState or
                    // SetState from the same thread still work because the lock is reentrant, but
                    // other threads block until they return.
                    FireStateChanged(new StateChangedEventArgs(state.StateType));
                    // The caller's object is cleared last, so it reads as saved once the stored
                    // copy has taken the change.
                    state.IsDirty = false;
                }
            }
        }

        public bool IsGeneralStatesAvailableOnServer()
        {
            // Blocks the calling thread until the server call finishes; a failed call surfaces
            // from .Result as an exception to the caller.
            CustomSetting customSetting = Task.Run(async () =>
                {
                    var resultCustomSetting =
                        await _controllerManager.ServerCommandController.GetCustomSettingDataUser2Async(_userStatesGuid, System.Threading.CancellationToken.None, true);

                    return resultCustomSetting;
                })
                .Result;

            // True only when the setting, its data and its XML all exist on the server.
            if (customSetting != null &&
                customSetting.CustomSettingData != null &&
                customSetting.CustomSettingData.CustomSettingDataXml != null)
            {
                return true;
            }

            return false;
        }

        public void ExportCustomSettingDataUser(
            Guid selectedViewId,
            out Guid customSettingsId,
            out CustomSettingData customSettingData)
        {
            // Exports freshly built offline defaults rather than the current in-memory states.
            // Because these states are not the _states dictionary, SerializeData does not touch
            // _writtenWrappers, but any unknown ServerGeneral nodes held are still appended.
            var states = CreateOfflineDefaultStates();
            var customSettingDataXml = SerializeData(
                states,
                SerializedType.ServerGeneral,
                true);
            // When SerializeData yields nothing, both outputs are set to null and Guid.Empty so
            // the caller can tell there is nothing to export.
            if (customSettingDataXml != null)
            {
                customSettingData = new CustomSettingData
                {
                    CustomSettingDataXml = customSettingDataXml,
                    DataVersion = 1
                };
                customSettingsId = _userStatesGuid;
            }
            else
            {
                customSettingData = null;
                customSettingsId = Guid.Empty;
            }
        }

        /// <summary>
        /// Builds the default XML for all four destinations from one set of default states; force
        /// is passed so every destination gets a States element even though nothing is pending. The
        /// three local ids share the same settings key.
        /// </summary>
        internal OfflineStateManagerData CreateOfflineDefaults()
        {
            var data = new OfflineStateManagerData();
            data.ServerGeneralId = _userStatesGuid;
            data.LocalMachineGeneralId = _localMachineSettingsId;
            data.LocalMachineUserId = _localMachineSettingsId;
            var states = CreateOfflineDefaultStates();
            data.ServerGeneral = SerializeData(states, SerializedType.ServerGeneral, true);
            data.LocalMachineGeneral = SerializeData(states, SerializedType.LocalMachineGeneral, true);
            data.LocalMachineUser = SerializeData(states, SerializedType.LocalMachineUser, true);
            data.LocalMachineServerUser = SerializeData(states, SerializedType.LocalMachineUserServer, true);
            return data;
        }

        private void _saveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Disabling the timer during the save keeps ticks from overlapping when a save takes
            // longer than the interval.
            _saveTimer.Enabled = false;
            try
            {
                Save(true);
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so the timer is re-enabled below and the next
                // tick retries whatever is still pending.
                _logger.LogError(ex, "StateManager: While saving states on timer the following error occured: {ExceptionMessage}", ex.Message);
            }
            _saveTimer.Enabled = true;
        }

        private void OfflineManager_PreProjectSaveEvent(object sender, EventArgs e)
        {
            // Passes IsUnsavedProject as force: for an unsaved project every destination is
            // written even when nothing is pending, otherwise only destinations with pending
            // states are.
            Save(true, _controllerManager.ApplicationController.OfflineManager.IsUnsavedProject);
        }

        /// <summary>
        /// Writes the server destination first, then the three local scopes. serverIsAvailable
        /// false skips only the server write, leaving its pending flags set for a later save. A
        /// server failure throws out of here before the local writes run.
        /// </summary>
        public void Save(bool serverIsAvailable = true, bool force = false)
        {
            lock (_lockSaveObject)
            {
                if (serverIsAvailable)
                {
                    SaveUserStatesToServer(force);
                }

                SaveGeneralStatesToLocalMachine(force);
                SaveUserStatesToLocalMachine(force);
                SaveUserServerStatesToLocalMachine(force);
            }
        }

        private void FireStateChanged(StateChangedEventArgs args)
        {
            if (StateChanged != null)
            {
                StateChanged(this, args);
            }
        }

        private void SaveUserStatesToServer(bool force)
        {
            // SerializeData returns null when nothing in ServerGeneral is pending and force is
            // false, in which case no server call is made.
            var customSettingData = SerializeData(_states, SerializedType.ServerGeneral, force);
            if (customSettingData != null)
            {
                var customSettingDataObject = new CustomSettingData();
                customSettingDataObject.CustomSettingDataXml = customSettingData;
                customSettingDataObject.DataVersion = 1;
                var resultSetCustomSetting = Task.Run(async () =>
                    {
                        var result = await _controllerManager.ServerCommandController.SetCustomSettingDataUser2Async(
                            _userStatesGuid,
                            customSettingDataObject,
                            true,
                            System.Threading.CancellationToken.None, true);

                        return result;
                    })
                    .Result;
                // Flags are cleared only on Success; any other result leaves the written states
                // pending so the next save sends them again.
                if (resultSetCustomSetting == SetCustomSettingResultType.Success)
                {
                    ClearSavePendingFlags(SerializedType.ServerGeneral);
                }
            }
        }

        private void SaveGeneralStatesToLocalMachine(bool force)
        {
            var settings = SerializeData(_states, SerializedType.LocalMachineGeneral, force);
            if (settings != null)
            {
                try
                {
                    var doc = new XmlDocument();
                    // The node is copied into a new XmlDocument because the settings store takes a
                    // whole document; the copy also detaches it from the serialization document.
                    doc.LoadXml(settings.OuterXml);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SetGlobalSetting(_localMachineSettingsId, doc);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SaveSettings();
                    // Reached only when both the set and the save succeeded; on an exception the
                    // flags stay set and the write is retried on the next save.
                    ClearSavePendingFlags(SerializedType.LocalMachineGeneral);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "StateManager: While saving GeneralStatesToLocalMachine the following error occured: {ExceptionMessage}", e.Message);
                }
            }
        }

        /// <summary>
        /// Same steps as the global save, but for LocalMachineUser states stored in the user scope.
        /// </summary>
        private void SaveUserStatesToLocalMachine(bool force)
        {
            var settings = SerializeData(_states, SerializedType.LocalMachineUser, force);
            if (settings != null)
            {
                try
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(settings.OuterXml);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SetUserSetting(_localMachineSettingsId, doc);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SaveSettings();
                    ClearSavePendingFlags(SerializedType.LocalMachineUser);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "StateManager: While saving UserStatesToLocalMachine the following error occured: {ExceptionMessage}", e.Message);
                }
            }
        }

        /// <summary>
        /// Same steps as the global save, but for LocalMachineUserServer states stored in the
        /// user-server scope.
        /// </summary>
        private void SaveUserServerStatesToLocalMachine(bool force)
        {
            var settings = SerializeData(_states, SerializedType.LocalMachineUserServer, force);
            if (settings != null)
            {
                try
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(settings.OuterXml);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SetUserServerSetting(_localMachineSettingsId, doc);
                    _controllerManager.ApplicationController.Configuration.LocalSettingManager.SaveSettings();
                    ClearSavePendingFlags(SerializedType.LocalMachineUserServer);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "StateManager: While saving UserServerStatesToLocalMachine the following error occured: {ExceptionMessage}", e.Message);
                }
            }
        }

        /// <summary>
        /// Writes a States element with one State child (stateType attribute, version 2) for every
        /// wrapper whose state belongs to type, then appends the raw unknown nodes kept for that
        /// destination. The XML is always built, but the States node is returned only when at least
        /// one written wrapper was pending or force is set; otherwise null. Example: two
        /// LocalMachineUser states, neither pending, force false, returns null and nothing is
        /// stored.
        /// </summary>
        private XmlNode SerializeData(Dictionary<StateTypes, StateWrapper> states, SerializedType type, bool force = false)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.NewLineChars = Environment.NewLine;
                settings.NewLineHandling = NewLineHandling.Entitize;
                settings.NewLineOnAttributes = true;
                settings.Indent = true;

                var writer = XmlWriter.Create(stream, settings);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("States");

                var savePending = false;

                lock (_lockStatesObject)
                {
                    var written = new HashSet<StateWrapper>();
                    foreach (var stateType in states.Keys)
                    {
                        if (states[stateType].State.SerializedType == type)
                        {
                            written.Add(states[stateType]);
                            if (states[stateType].SavePending)
                            {
                                savePending = true;
                            }

                            writer.WriteStartElement("State");
                            writer.WriteAttributeString("stateType", stateType.ToString());
                            writer.WriteAttributeString("version", "2");
                            states[stateType].State.Serialize(writer, false);
                            writer.WriteEndElement();
                        }
                    }
                    // Only serialization of the live dictionary is recorded; offline-default
                    // dictionaries built for export must not replace the record of what was last
                    // saved.
                    if (states == _states)
                    {
                        // The whole set is replaced each time, so it always reflects the latest
                        // serialization of this destination even when null is returned.
                        _writtenWrappers[type] = written;
                    }
                }
                lock (_lockUnknownServerStatesObject)
                {
                    List<XmlNode> items;
                    if (_unknownServerStates.TryGetValue(type, out items))
                    {
                        foreach (var node in items)
                        {
                            // Unknown nodes are written as raw XML after the known states, so they
                            // reach the store unchanged.
                            writer.WriteRaw(node.OuterXml);
                        }
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();

                // Rewinds the stream so the finished XML can be parsed back into a document.
                stream.Position = 0;

                var doc = new XmlDocument();
                doc.Load(stream);
                if (savePending || force)
                {
                    return doc.SelectSingleNode("States");
                }
            }
            return null;
        }

        /// <summary>
        /// Call order matters: default PanelStates first, then server, global, user and user-server
        /// sources, then StatesLoaded, then the timer. Each loader has its own set of loaded types,
        /// so a type found in two sources ends with the values of the later one.
        /// </summary>
        public void Load()
        {
            // Replaces only the PanelStates wrapper with a fresh default before loading; the other
            // registered states keep their current contents.
            RestoreDefaultValues();
            LoadServerUserStates();
            LoadGeneralStatesFromLocalMachine();
            LoadUserStatesFromLocalMachine();
            LoadUserServerStatesFromLocalMachine();

            if (StatesLoaded != null)
            {
                StatesLoaded(this, new EventArgs());
            }

            // Saving starts only after loading so a tick cannot overwrite stored data with
            // unloaded defaults.
            _saveTimer.Start();
        }

        /// <summary>
        /// Returns to the freshly registered defaults and stops periodic saving; Load must be
        /// called again to read the sources and restart the timer.
        /// </summary>
        public void Reset()
        {
            lock (_lockStatesObject)
            {
                _states.Clear();
            }

            _saveTimer.Stop();
            _unknownServerStates.Clear();
            // AddStates uses Dictionary.Add, which throws on a duplicate key, so it must run only
            // on the empty dictionary left by Clear.
            AddStates();
        }

        /// <summary>
        /// Appends to the list for type, creating the list on first use; nodes are never removed
        /// except by Reset.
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
                    var items = new List<XmlNode>();
                    items.Add(xmlNode);
                    _unknownServerStates.Add(type, items);
                }
            }
        }

        private void RestoreDefaultValues()
        {
            _states[StateTypes.PanelStates] = new StateWrapper(new PanelStates());
        }

        private void LoadUserStatesFromLocalMachine()
        {
            try
            {
                HashSet<StateTypes> loadedStates = new HashSet<StateTypes>();
                XmlDocument results = _controllerManager.ApplicationController.Configuration.LocalSettingManager.GetUserSetting(_localMachineSettingsId);
                if (results != null)
                {
                    // The local document root is the States element, so State nodes are selected
                    // beneath it.
                    var nodes = results.SelectNodes("States/State");
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            try
                            {
                                // A missing stateType attribute or a name that is not a StateTypes
                                // member throws here and is caught below, so the node is kept as
                                // unknown. Example: stateType="X" not in the enum is stored under
                                // LocalMachineUser and written back on the next save of that
                                // scope.
                                string stateType = node.Attributes["stateType"].InnerText;
                                StateTypes type = (StateTypes)Enum.Parse(typeof(StateTypes), stateType);

                                lock (_lockStatesObject)
                                {
                                    StateWrapper existingStateWrapper;
                                    if (_states.TryGetValue(type, out existingStateWrapper))
                                    {
                                        // Only the first node of a type is applied; later nodes of
                                        // the same type are dropped and not kept as unknown.
                                        if (!loadedStates.Contains(type))
                                        {
                                            try
                                            {
                                                // A node that fails to deserialize is skipped
                                                // without being marked loaded, so a later node of
                                                // the same type can still be applied. Deserialize
                                                // does not set SavePending, so loaded values are not
                                                // written back unless something changes them.
                                                existingStateWrapper.State.Deserialize(node);
                                                loadedStates.Add(type);
                                            }
                                            catch (Exception)
                                            {
                                                // invalid state - jut ignore
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A valid enum name with no registered wrapper is kept as
                                        // unknown so it survives the next save of this scope.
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
                // A failure reading the store is logged and loading continues with the other
                // sources.
                _logger.LogError(e, "StateManager: While loading UserStatesFromLocalmachine the following error occured: {ExceptionMessage}", e.Message);
            }
        }

        /// <summary>
        /// Same steps as the user-scope loader, reading the user-server scope and keeping unmatched
        /// nodes under LocalMachineUserServer.
        /// </summary>
        private void LoadUserServerStatesFromLocalMachine()
        {
            try
            {
                HashSet<StateTypes> loadedStates = new HashSet<StateTypes>();
                XmlDocument results = _controllerManager.ApplicationController.Configuration.LocalSettingManager.GetUserServerSetting(_localMachineSettingsId);
                if (results != null)
                {
                    var nodes = results.SelectNodes("States/State");
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            try
                            {
                                string stateType = node.Attributes["stateType"].InnerText;
                                StateTypes type = (StateTypes)Enum.Parse(typeof(StateTypes), stateType);

                                lock (_lockStatesObject)
                                {
                                    StateWrapper existingStateWrapper;
                                    if (_states.TryGetValue(type, out existingStateWrapper))
                                    {
                                        if (!loadedStates.Contains(type))
                                        {
                                            try
                                            {
                                                existingStateWrapper.State.Deserialize(node);
                                                loadedStates.Add(type);
                                            }
                                            catch (Exception)
                                            {
                                                // invalid state - jut ignore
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
                _logger.LogError(e, "StateManager: While loading UserServerStatesFromLocalmachine the following error occured: {ExceptionMessage}", e.Message);
            }
        }

        /// <summary>
        /// Same steps as the user-scope loader, reading the global scope and keeping unmatched
        /// nodes under LocalMachineGeneral.
        /// </summary>
        private void LoadGeneralStatesFromLocalMachine()
        {
            try
            {
                HashSet<StateTypes> loadedStates = new HashSet<StateTypes>();
                XmlDocument results = _controllerManager.ApplicationController.Configuration.LocalSettingManager.GetGlobalSetting(_localMachineSettingsId);
                if (results != null)
                {
                    var nodes = results.SelectNodes("States/State");
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            try
                            {
                                string stateType = node.Attributes["stateType"].InnerText;
                                StateTypes type = (StateTypes)Enum.Parse(typeof(StateTypes), stateType);

                                lock (_lockStatesObject)
                                {
                                    StateWrapper existingStateWrapper;
                                    if (_states.TryGetValue(type, out existingStateWrapper))
                                    {
                                        if (!loadedStates.Contains(type))
                                        {
                                            try
                                            {
                                                existingStateWrapper.State.Deserialize(node);
                                                loadedStates.Add(type);
                                            }
                                            catch (Exception)
                                            {
                                                // invalid state - jut ignore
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
                _logger.LogError(e, "StateManager: While loading GeneralStatesFromLocalmachine the following error occured: {ExceptionMessage}", e.Message);
            }
        }

        private void LoadServerUserStates()
        {
            // Reads the setting already held in SystemInformation instead of calling the server.
            // Unlike the local loaders there is no outer catch, so only per-node errors are
            // absorbed here.
            var customSettings = _controllerManager.ApplicationController.SystemInformation.StateUserData;

            HashSet<StateTypes> loadedStates = new HashSet<StateTypes>();
            if (customSettings != null &&
             customSettings.CustomSettingData != null &&
             customSettings.CustomSettingData.CustomSettingDataXml != null)
            {
                // The stored XML is the States element itself, so State nodes are selected as its
                // direct children.
                var nodes = customSettings.CustomSettingData.CustomSettingDataXml.SelectNodes("State");
                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        try
                        {
                            string stateType = node.Attributes["stateType"].InnerText;
                            StateTypes type = (StateTypes)Enum.Parse(typeof(StateTypes), stateType);

                            lock (_lockStatesObject)
                            {
                                StateWrapper existingStateWrapper;
                                if (_states.TryGetValue(type, out existingStateWrapper))
                                {
                                    // As in the local loaders, only the first node of each type is
                                    // applied and later duplicates are dropped.
                                    if (!loadedStates.Contains(type))
                                    {
                                        try
                                        {
                                            existingStateWrapper.State.Deserialize(node);
                                            loadedStates.Add(type);
                                        }
                                        catch (Exception)
                                        {
                                            // invalid state, just ignore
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
                            // Unparsable or unmatched nodes are kept under ServerGeneral and sent
                            // back to the server with the next write of that setting.
                            AddUnknownState(SerializedType.ServerGeneral, node);
                        }
                    }
                }
            }
        }

        internal static Guid StateSettingsId
        {
            get
            {
                return _userStatesGuid;
            }
        }

        /// <summary>
        /// Clears every state of the destination that SerializeData last wrote, including any
        /// written without a pending flag.
        /// </summary>
        private void ClearSavePendingFlags(SerializedType type)
        {
            // Returns early when this destination has not yet been serialized from _states.
            lock (_lockStatesObject)
            {
                HashSet<StateWrapper> written;
                if (!_writtenWrappers.TryGetValue(type, out written))
                {
                    return;
                }
                foreach (var state in _states.Values)
                {
                    // A wrapper replaced by SetState after serialization is not in written, so its
                    // pending flag survives and its newer value is saved on the next pass.
                    if (state.State.SerializedType == type && written.Contains(state))
                    {
                        state.SavePending = false;
                    }
                }
            }
        }

        /// <summary>
        /// Registers the full set of known state types with default values; only these types can
        /// receive loaded data, and each type is saved to the destination named by its state's
        /// SerializedType.
        /// </summary>
        private void AddStates()
        {
            lock (_lockStatesObject)
            {
                _states.Add(StateTypes.PaneState, new StateWrapper(new PaneStates()));
                _states.Add(StateTypes.CentralizedSearchState, new StateWrapper(new CentralizedSearchState()));
                _states.Add(StateTypes.SettingsDialogState, new StateWrapper(new DialogState(StateTypes.SettingsDialogState)));
                _states.Add(StateTypes.NotificationDialogState, new StateWrapper(new DialogState(StateTypes.NotificationDialogState)));
                _states.Add(StateTypes.ExportDialogState, new StateWrapper(new DialogState(StateTypes.ExportDialogState)));
                _states.Add(StateTypes.RetrieveEdgeDialog, new StateWrapper(new DialogState(StateTypes.RetrieveEdgeDialog)));
                _states.Add(StateTypes.PanelStates, new StateWrapper(new PanelStates()));
                _states.Add(StateTypes.AddDatabaseDialogState, new StateWrapper(new AddDatabaseDialogState()));
                _states.Add(StateTypes.ReportViewerWorkspaceState, new StateWrapper(new ReportViewerState()));
                _states.Add(StateTypes.ExportWorkspaceState, new StateWrapper(new ExportWorkspaceState()));
            }
        }

        /// <summary>
        /// Builds a separate dictionary of default states with offline defaults applied, for export
        /// and offline project data. It holds nine entries: ReportViewerWorkspaceState is not among
        /// them, so offline data carries no entry for that type.
        /// </summary>
        private Dictionary<StateTypes, StateWrapper> CreateOfflineDefaultStates()
        {
            var states = new Dictionary<StateTypes, StateWrapper>
            {
                { StateTypes.PaneState, new StateWrapper(new PaneStates()) },
                { StateTypes.CentralizedSearchState, new StateWrapper(new CentralizedSearchState()) },
                { StateTypes.SettingsDialogState, new StateWrapper(new DialogState(StateTypes.SettingsDialogState)) },
                { StateTypes.NotificationDialogState, new StateWrapper(new DialogState(StateTypes.NotificationDialogState)) },
                { StateTypes.ExportDialogState, new StateWrapper(new DialogState(StateTypes.ExportDialogState)) },
                { StateTypes.RetrieveEdgeDialog, new StateWrapper(new DialogState(StateTypes.RetrieveEdgeDialog)) },
                { StateTypes.PanelStates, new StateWrapper(new PanelStates()) },
                { StateTypes.AddDatabaseDialogState, new StateWrapper(new AddDatabaseDialogState()) },
                { StateTypes.ExportWorkspaceState, new StateWrapper(new ExportWorkspaceState()) }
            };

            foreach (var state in states.Values)
            {
                // Each state fills in its own offline defaults before being serialized by the
                // callers.
                state.State.LoadOfflineDefaults();
            }
            
            return states;
        }
    }
}
