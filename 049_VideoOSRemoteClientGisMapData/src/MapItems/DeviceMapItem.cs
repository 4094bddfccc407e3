/*
 * Ties a point on the map to one device on one server and keeps both sides in step. Position and
 * icon edits go to the server through abstract hooks; when the server rejects an edit, the item's
 * value is rolled back and a DeviceMapItemException is thrown. Alarm sets arrive through OnNext,
 * replace the stored list only when they differ, and then notify the bool observers added by
 * Subscribe. Alarms passed to Show and Hide are tracked in a separate set that drives IsRelated.
 * Selecting the item highlights the devices related to its alarms on a
 * DeviceSubscriptionMapItemLayer, and deselecting removes the highlight.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Exceptions;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.Gis;
using VideoOS.Shared.QuadaRo;
using VideoOS.Utilities.Validation;
using Position = VideoOS.GisMapSharedData.DataContracts.Position;

namespace VideoOS.RemoteClient.GisMapData.MapItems
{
    /// <summary>
    /// Base class for all map items that are displayed on the map, and refer to a device.
    /// </summary>
    public abstract class DeviceMapItem : PointMapItem, IAlarmObserver, IAlarmRelated
    {
        #region Data member fields

        /// <summary>
        /// One interaction instance is shared by every device item; the acknowledge commands built
        /// in both constructors pass their own item to it.
        /// </summary>
        private static readonly IAlarmInteraction AlarmInteraction = new AlarmInteraction();

        /// <summary>
        /// Guards both _alarms and _alarmNotifierObservers, so copying the alarm list, replacing it
        /// and notifying observers do not interleave across threads.
        /// </summary>
        private readonly object _alarmsNotifiersLockObject = new object();

        /// <summary>
        /// Holds the alarms last accepted from OnNext; SetAlarms replaces the contents wholesale
        /// and readers get copies.
        /// </summary>
        private readonly List<AlarmViewModel> _alarms = new List<AlarmViewModel>();

        /// <summary>
        /// Each observer here receives true whenever the alarm set actually changes. Being a set,
        /// an observer subscribed twice is notified once and removed by a single Unsubscribe.
        /// </summary>
        private readonly HashSet<IObserver<bool>> _alarmNotifierObservers = new HashSet<IObserver<bool>>();

        /// <summary>
        /// Guards _relatedAlarms, which Show and Hide change and which IsRelated and the related
        /// tooltip enumerate.
        /// </summary>
        private readonly object _relatedLockObject = new object();

        #endregion

        #region Private properties

        /// <summary>
        /// The Device that is linked to this map item.
        /// </summary>
        private Guid _deviceId;

        /// <summary>
        /// The server the linked device belongs to.
        /// </summary>
        private ServerId _serverId;

        /// <summary>
        /// Filled by Show and emptied by Hide, separately from _alarms, which comes from OnNext.
        /// Showing the same alarm twice keeps one entry, so a single Hide removes it.
        /// </summary>
        private readonly HashSet<AlarmViewModel> _relatedAlarms;

        /// <summary>
        /// The outlines of the item.
        /// </summary>
        private List<ItemOutline> _itemOutlines;

        /// <summary>
        /// Whether the object has already been disposed.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Abstract Properties

        /// <summary>
        /// The order in which Keys enumerates defines the integer icon index used by
        /// GetDeviceIcon(int) and GetIconIndex.
        /// </summary>
        protected abstract IDictionary<Guid, ImageSource> DeviceIcons { get; }

        /// <summary>
        /// The device's stored icon index; it is compared with the index of IconId to decide
        /// whether an icon update is sent.
        /// </summary>
        protected abstract int DeviceIconIndex { get; }

        protected abstract Guid DeviceIconId { get; }

        /// <summary>
        /// The device's stored position; UpdateDevicePositionAsync&lt;TDevice&gt; compares Position
        /// with it and restores Position from it on rejection.
        /// </summary>
        protected abstract MapPoint DeviceGisPoint { get; }

        #endregion

        #region Abstract Methods

        protected abstract void EnsureDeviceLayerIsVisible();

        /// <summary>
        /// A false result means the server rejected the position, and the callers in this class
        /// then throw DeviceMapItemException.
        /// </summary>
        protected abstract Task<bool> UpdateDevicePositionAsync(MapPoint position);

        /// <summary>
        /// Called only after the server accepted the position, so the local device matches the
        /// server.
        /// </summary>
        protected abstract void UpdateDeviceGisPoint(MapPoint position);

        /// <summary>
        /// A false result means the server rejected the icon index; the caller reverts IconId and
        /// throws.
        /// </summary>
        protected abstract Task<bool> UpdateDeviceIconAsync(int iconIndex);

        protected abstract void UpdateIcon(int iconIndex);

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the subscribed alarms for the device of this map item.
        /// </summary>
        [NotNull]
        public IEnumerable<AlarmViewModel> Alarms
        {
            // Returns a snapshot copied under the lock, so callers can enumerate it while OnNext
            // replaces the list on another thread.
            get
            {
                IEnumerable<AlarmViewModel> alarms;

                lock (_alarmsNotifiersLockObject)
                {
                    alarms = _alarms.ToList();
                }

                return alarms;
            }
        }

        [Datafield]
        public virtual Guid DeviceId
        {
            get => _deviceId;

            // Only a real change marks the item dirty; the |= keeps an earlier dirty flag set when
            // the value is unchanged.
            set => IsDirty |= SetProperty(ref _deviceId, value);
        }

        [CanBeNull]
        public List<ItemOutline> ItemOutlines
        {
            get => _itemOutlines;

            // Unlike DeviceId and ServerId, changing the outlines does not mark the item dirty.
            set => SetProperty(ref _itemOutlines, value);
        }

        [Datafield]
        public virtual ServerId ServerId
        {
            get => _serverId;

            // Same dirty rule as DeviceId.
            set => IsDirty |= SetProperty(ref _serverId, value);
        }

        /// <summary>
        /// Each call copies the alarm list under the lock through Alarms.
        /// </summary>
        public bool HasAlarms => Alarms.Any();

        public bool IsRelated
        {
            get
            {
                bool isRelated;

                lock (_relatedLockObject)
                {
                    isRelated = _relatedAlarms.Any();
                }

                return isRelated;
            }
        }

        /// <summary>
        /// Any switch between setup and live mode ends editing, whatever the new mode is.
        /// </summary>
        public override void OnWorkspaceStateChanged(bool isApplicationInSetupMode) { EndEdit(); }

        #endregion

        #region Commands and Command Properties

        public DelegateCommand AcknowledgeAlarmsCommand { get; private set; }

        #endregion

        #region Checking properties

        /// <summary>
        /// Acknowledging needs live mode, at least one alarm, exactly one selected item in the
        /// controller's selection, and alarm write permission on the device's server.
        /// </summary>
        public bool CanAcknowledgeAlarms
            => !Model.ModelController.IsApplicationInSetupMode
               && HasAlarms && IsSingleSelection
               && HasAlarmAcknowledgePermission;

        private bool HasAlarmAcknowledgePermission => AlarmPermissions.WritePermissions(ServerId);

        public bool CanShowAlarmTooltip => HasAlarms || IsRelated;

        public string GetAlarmSourceTooltipText => RetrieveAlarmSourceTooltipText();

        private string RetrieveAlarmSourceTooltipText()
        {
            var tooltipText = string.Empty;

            // Example: with three alarms the text is the first alarm's name, a newline, then
            // MoreAlarms formatted with 2. With one alarm it is just that name; with none it is
            // empty.
            var alarmCount = Alarms.Count();

            if (alarmCount > 1)
            {
                tooltipText = $"{Alarms.First().Name}\n"
                            + string.Format(
                                CultureInfo.CurrentCulture,
                                Strings.AlarmTooltip_MoreAlarms,
                                alarmCount - 1);
            }
            else if (alarmCount > 0)
            {
                tooltipText = Alarms.First().Name;
            }

            return tooltipText;
        }

        public string GetAlarmRelatedTooltipText => RetrieveAlarmRelatedTooltipText();

        private string RetrieveAlarmRelatedTooltipText()
        {
            var tooltipText = string.Empty;

            // The count, the first name and the extra count are read under one lock, so they
            // describe the same set. Example: three related alarms give the RelatedTo text with
            // one alarm's name, then a line with MoreAlarms for 2. HashSet order is not defined,
            // so which name appears is not fixed.
            lock (_relatedLockObject)
            {
                var alarmCount = _relatedAlarms.Count;

                if (alarmCount > 0)
                {
                    tooltipText = string.Format(
                        CultureInfo.CurrentCulture,
                        Strings.AlarmTooltip_RelatedTo,
                        _relatedAlarms.First().Name);

                    if (alarmCount > 1)
                    {
                        tooltipText += $"\n" + string.Format(
                            CultureInfo.CurrentCulture,
                            Strings.AlarmTooltip_MoreAlarms,
                            alarmCount - 1);
                    }
                }
            }

            return tooltipText;
        }

        private bool IsSingleSelection
        {
            get
            {
                var selection = Layer.Model.ModelController.SelectedItems;
                // True only for exactly one selected item: Any confirms at least one, and an empty
                // Skip(1) rules out a second, without counting the whole selection.
                return selection.Any() && !selection.Skip(1).Any();
            }
        }

        #endregion

        #region Constructor(s)

        protected DeviceMapItem([NotNull] IMapLayer hostLayer, MapItemConstructorActions constructorAction)
            : base(hostLayer, constructorAction)
        {
            // Both constructors create the related set and the acknowledge command, because
            // neither field has an inline initialiser.
            _relatedAlarms = new HashSet<AlarmViewModel>();

            AcknowledgeAlarmsCommand = new DelegateCommand(_ => AlarmInteraction.Acknowledge(this));
        }

        protected DeviceMapItem([NotNull] IMapLayer hostLayer, MapPoint position, Guid iconId, Guid deviceId)
            : base(hostLayer, position, iconId)
        {
            // Only this constructor sets the device id; the other leaves it empty until Load
            // assigns it.
            _deviceId = deviceId;

            _relatedAlarms = new HashSet<AlarmViewModel>();

            AcknowledgeAlarmsCommand = new DelegateCommand(_ => AlarmInteraction.Acknowledge(this));
        }

        #endregion

        #region IObserver<IEnumerable<AlarmViewModel>> implementation

        /// <inheritdoc />
        public void OnNext(IEnumerable<AlarmViewModel> value)
        {
            // Update the alarms.
            if (!SetAlarms(value.ToList()))
            {
                return; // No alarm update is needed.
            }

            // Notify observers that the alarms have been updated.
            lock (_alarmsNotifiersLockObject)
            {
                // Observers are reached only when SetAlarms reported a real change; an identical
                // alarm set sends nothing. Holding the lock keeps Subscribe and Unsubscribe on
                // other threads from changing the set during the loop.
                foreach (var observer in _alarmNotifierObservers)
                {
                    observer.OnNext(true);
                }
            }
        }

        /// <inheritdoc />
        public void OnError(Exception error)
        {
            // Do nothing.
        }

        /// <inheritdoc />
        public void OnCompleted()
        {
            // Do nothing.
        }

        #endregion

        #region Methods

        #region Public Methods

        protected ImageSource GetDeviceIcon(Guid iconId)
        {
            // An unknown icon id shows the fallback image instead of failing.
            return DeviceIcons.TryGetValue(iconId, out var image)
                ? image
                : _fallbackImage.Value;
        }

        protected Guid GetDeviceIcon(int iconIndex)
        {
            // Returns the id at that position in key order; an index out of range gives
            // Guid.Empty.
            return DeviceIcons.Keys.ElementAtOrDefault(iconIndex);
        }

        protected int GetIconIndex(Guid iconId)
        {
            // The reverse of the index lookup; an id not in the table gives -1.
            return DeviceIcons.Keys.ToList().IndexOf(iconId);
        }

        protected void ReportNameCouldNotBeEdited<TDevice>() where TDevice : Shared.ServerAPI.Device
        {
            // Always throws, so device types whose names are not editable can refuse a name edit
            // with one call.
            throw new ApplicationException(
                FormattableString.Invariant(
                    $"{typeof(TDevice)} Name is not editable. Use Management Client to update the {typeof(TDevice)} name."));
        }

        public async Task DeleteAsync<TDevice>(UIContext context) where TDevice : Shared.ServerAPI.Device
        {
            // Deleting from the map clears the device's position on the server to the empty point
            // rather than removing the device. The local point is cleared only after the server
            // accepts.
            var updated = await UpdateDevicePositionAsync(GisPoint.EmptyPoint)
                .ConfigureAwait(continueOnCapturedContext: false);

            if (!updated)
            {
                throw new DeviceMapItemException(
                    FormattableString.Invariant($"Associated {typeof(TDevice)} update was rejected by server."));
            }

            UpdateDeviceGisPoint(GisPoint.EmptyPoint);
        }

        protected async Task ForceActivateDeviceIfAsync(Predicate<IMapLayer> predicate)
        {
            // Nothing happens when the predicate rejects this item's layer.
            if (predicate(Layer))
            {
                EnsureDeviceLayerIsVisible();

                Select(new SelectionOptions(SelectionType.SingleItem));

                // Asks the layer's indexer which building holds this item; with none, only layer
                // visibility and selection change.
                var mapBuilding = ((IIndexerHost)Layer).Indexer.IsInBuilding(this);

                if (mapBuilding != null)
                {
                    var building = await mapBuilding.Host.ActivateBuildingAsync(mapBuilding);

                    if (building)
                    {
                        // While the building's levels are still being fetched, choosing a level
                        // waits for LevelsLoaded; otherwise it runs now.
                        if (mapBuilding.LevelsLoadState == LoadStates.Fetching)
                        {
                            mapBuilding.LevelsLoaded += MapBuilding_LevelsLoaded;
                        }
                        else
                        {
                            SelectMapItemBuildingLevel(mapBuilding);
                        }
                    }
                }
            }
        }

        private void MapBuilding_LevelsLoaded(object sender, System.EventArgs e)
        {
            // The handler detaches itself after the first call, so a later load of levels does not
            // change the selected level again.
            SelectMapItemBuildingLevel((IMapBuilding)sender);

            ((IMapBuilding)sender).LevelsLoaded -= MapBuilding_LevelsLoaded;
        }

        protected void SelectMapItemBuildingLevel(IMapBuilding mapBuilding)
        {
            if (mapBuilding != null)
            {
                // Keeps the levels that contain an item with this item's Id. Example: if levels 1
                // and 3 hold it and level 3 is selected, level 3 stays; if level 2 is selected,
                // level 1 is chosen as the first match.
                var levelList = mapBuilding.Levels.Where(x => x.Items.FirstOrDefault(y => y.Id == Id) != null).ToList();

                if (levelList.Any())
                {
                    var level = levelList.FirstOrDefault(x => x == mapBuilding.SelectedLevel) ?? levelList.ElementAt(0);

                    mapBuilding.SelectedLevel = level;
                }
            }
        }

        public override void OnSelect(SelectionOptions selectionOptions)
        {
            base.OnSelect(selectionOptions);

            // Selecting highlights the devices related to the current alarms; Deselect removes the
            // highlight using a fresh snapshot of the same list.
            HighlightDevicesAsRelated(Alarms.ToList().AsReadOnly());
        }

        public override void Deselect()
        {
            base.Deselect();

            UnhighlightDevicesAsRelated(Alarms.ToList().AsReadOnly());
        }

        #endregion

        #region Save/Load Methods

        public override bool Load(object datagram, UIContext context)
        {
            var retVal = base.Load(datagram, context);
            // The datagram must be a DeviceMapItemData; any other type makes the cast throw.
            var item = (DeviceMapItemData)datagram;

            // DeviceMapItem
            DeviceId = item.DeviceId;
            // An empty server id selects the master site; otherwise the site item for that id
            // supplies the ServerId.
            if (item.ServerId == Guid.Empty)
            {
                ServerId = EnvironmentManager.Instance.MasterSite.ServerId; // Setting to default to current site.
            }
            else
            {
                ServerId = EnvironmentManager.Instance.GetSiteItem(item.ServerId).FQID.ServerId;
            }

            // Assigning DeviceId and ServerId above can set IsDirty through their setters;
            // resetting it keeps freshly loaded data from looking edited.
            IsDirty = false;

            // If this item is newly created (not loaded from the server) we should not be in "edit mode" 
            if (IsEditMode && DeviceId != DeviceMapItemData.EmptyDeviceId)
            {
                // Edit mode ends only when a real device id was loaded; an item still holding
                // EmptyDeviceId stays in edit mode.
                IsEditMode = false;
            }

            return retVal;
        }

        protected TDeviceMapItemData GetDeviceMapItemData<TDeviceMapItemData>(Shared.ServerAPI.Device device)
            where TDeviceMapItemData
            : DeviceMapItemData, new()
        {
            // Id and DeviceId both take the device's id. The name is ShortName unless that is
            // blank. Longitude maps to X, latitude to Y and altitude to Z.
            var retVal = new TDeviceMapItemData
                         {
                             Id = device.DeviceId,
                             DeviceId = device.DeviceId,
                             ServerId = device.ServerId,
                             IconId = GetDeviceIcon(device.Icon),
                             Name = string.IsNullOrWhiteSpace(device.ShortName) ? device.Name : device.ShortName,
                             Position = new Position
                                        {
                                            X = device.GisPoint.Longitude,
                                            Y = device.GisPoint.Latitude,
                                            Z = device.GisPoint.Altitude
                                        },
                             Note = device.Description
                         };

            return retVal;
        }

        public override object Save(UIContext context)
        {
            // The base save must produce a DeviceMapItemData; DeviceId is the only field added
            // here.
            var retVal = (DeviceMapItemData)base.Save(context);
            retVal.DeviceId = DeviceId;
            IsDirty = false;
            return retVal;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Will execute the 'taskAction' to support being able to catch the underlying Exception if thrown inside a Task.Run call.
        /// </summary>
        /// <param name="taskAction"></param>
        /// <exception cref="AggregateException"></exception>
        internal static void ExecuteAndHandleException(Action taskAction)
        {
            // Unwraps an AggregateException, such as one from Task.Wait or Task.Result, so callers
            // can catch the first inner exception's type directly. With no inner exception the
            // aggregate itself is rethrown, and a null action does nothing.
            try
            {
                taskAction?.Invoke();
            }
            catch (AggregateException ex)
            {
                if (ex.InnerException != null)
                {
                    throw ex.InnerException;
                }

                throw;
            }
        }

        protected async Task UpdateDevicePositionAsync<TDevice>() where TDevice : Shared.ServerAPI.Device
        {
            // Only a position that differs from the device's is sent. On rejection Position is
            // reset to the device's stored point before throwing, so the item does not keep
            // showing an unsaved location.
            if (Position != DeviceGisPoint)
            {
                var updated = await UpdateDevicePositionAsync(Position)
                    .ConfigureAwait(continueOnCapturedContext: false);

                if (!updated)
                {
                    Position = DeviceGisPoint;
                    throw new DeviceMapItemException(
                        FormattableString.Invariant(
                            $"Associated {typeof(TDevice)} update was rejected by server. (Updating position)"));
                }

                UpdateDeviceGisPoint(Position);
            }
        }

        protected async Task UpdateDeviceIconAsync<TDevice>() where TDevice : Shared.ServerAPI.Device
        {
            // An icon change is detected by comparing positions in DeviceIcons key order. On
            // rejection IconId reverts to the device's icon id before the exception is thrown.
            var iconIndex = GetIconIndex(IconId);
            if (iconIndex != DeviceIconIndex)
            {
                var updated = await UpdateDeviceIconAsync(iconIndex)
                    .ConfigureAwait(continueOnCapturedContext: false);

                if (!updated)
                {
                    IconId = DeviceIconId;
                    throw new DeviceMapItemException(
                        FormattableString.Invariant(
                            $"Associated {typeof(TDevice)} update was rejected by server. (Updating icon)"));
                }

                UpdateIcon(iconIndex);
            }
        }

        #endregion

        #endregion

        #region IObservable<bool> implementation

        /// <inheritdoc />
        public IDisposable Subscribe(IObserver<bool> observer)
        {
            // Adding under the alarm lock keeps registration from racing the notification loop in
            // OnNext; the returned disposable later calls Unsubscribe with this observer.
            lock (_alarmsNotifiersLockObject)
            {
                _alarmNotifierObservers.Add(observer);
            }
            return new Unsubscriber<bool>(Unsubscribe, observer);
        }

        #endregion

        #region IAlarmRelated implementation

        public void Show(AlarmViewModel alarm)
        {
            // Null alarms are ignored.
            if (alarm is null)
            {
                return;
            }

            lock (_relatedLockObject)
            {
                _relatedAlarms.Add(alarm);
            }

            // IsRelated is raised after every Show, even when the alarm was already in the set.
            OnPropertyChanged(nameof(IsRelated));
        }

        public void Hide(AlarmViewModel alarm)
        {
            if (alarm is null)
            {
                // Null alarms are ignored.
                return;
            }

            lock (_relatedLockObject)
            {
                _relatedAlarms.Remove(alarm);
            }

            // Removing an alarm that is not in the set changes nothing but still raises IsRelated.
            OnPropertyChanged(nameof(IsRelated));
        }

        #endregion

        #region Private methods

        private void Unsubscribe(IObserver<bool> observer)
        {
            lock (_alarmsNotifiersLockObject)
            {
                _alarmNotifierObservers.Remove(observer);
            }
        }

        /// <summary>
        /// Pairs one related device id with the subset of the given alarms that list it.
        /// </summary>
        private class RelatedWithAlarms
        {
            public Guid RelatedDeviceIdentifier { get; set; }

            public IEnumerable<AlarmViewModel> Alarms { get; set; }
        }

        private void HighlightDevicesAsRelated(IReadOnlyCollection<AlarmViewModel> alarms)
        {
            ActOnDevicesAsRelated(
                alarms, 
                (layer, relatedWithAlarms) => 
                    layer.HighlightDeviceAsRelated(relatedWithAlarms.RelatedDeviceIdentifier, relatedWithAlarms.Alarms));
        }

        private void UnhighlightDevicesAsRelated(IReadOnlyCollection<AlarmViewModel> alarms)
        {
            ActOnDevicesAsRelated(
                alarms, 
                (layer, relatedWithAlarms) =>
                    layer.UnhighlightDeviceAsRelated(relatedWithAlarms.RelatedDeviceIdentifier, relatedWithAlarms.Alarms));
        }
        private void ActOnDevicesAsRelated(
            IReadOnlyCollection<AlarmViewModel> alarms,
            Action<DeviceSubscriptionMapItemLayer, RelatedWithAlarms> highlightAction)
        {
            // Example: alarm A relates d1 and d2, and alarm B relates d2, so the action runs for
            // d1 with [A] and for d2 with [A, B]. The queries are deferred and run in the loop
            // below; if the layer is not a DeviceSubscriptionMapItemLayer, nothing runs.
            var relatedIdentifiers = alarms.SelectMany(a => a.RelatedDevices).Distinct();

            var relatedWithAlarms = relatedIdentifiers.Select(r =>
                new RelatedWithAlarms
                {
                    RelatedDeviceIdentifier = r,
                    Alarms = alarms.Where(a => a.RelatedDevices.Contains(r))
                });

            if (Layer is DeviceSubscriptionMapItemLayer layer)
            {
                foreach (var alarm in relatedWithAlarms)
                {
                    highlightAction(layer, alarm);
                }
            }
        }
        #endregion

        #region Alarms methods

        private bool SetAlarms([NotNull] List<AlarmViewModel> newAlarms)
        {
            // A null list throws through NullCheck before any lock is taken.
            newAlarms.NullCheck();

            lock (_alarmsNotifiersLockObject)
            {
                // An unchanged set returns false, so OnNext sends no notification.
                if (AlarmSetComparer.SameAlarms(_alarms, newAlarms)) return false;
            }

            // While the item is selected, highlights for the old alarms are removed before the
            // list is replaced and added for the new ones afterwards, so related devices of
            // dropped alarms are no longer highlighted.
            if (IsSelected) {
                lock (_alarmsNotifiersLockObject) 
                {
                    UnhighlightDevicesAsRelated(_alarms.ToList());
                }
            }

            lock (_alarmsNotifiersLockObject)
            {
                _alarms.Clear();
                _alarms.AddRange(newAlarms);
            }

            // Bindings on Alarms, HasAlarms and CanShowAlarmTooltip refresh only after the list
            // has been replaced.
            OnPropertyChanged(nameof(Alarms));
            OnPropertyChanged(nameof(HasAlarms));

            OnPropertyChanged(nameof(CanShowAlarmTooltip));

            if (IsSelected) {
                lock (_alarmsNotifiersLockObject) 
                {
                    HighlightDevicesAsRelated(_alarms.ToList());
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Method to dispose the managed, and unmanaged resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only when disposing is true and _disposed is not set.
            if (_disposed || !disposing)
            {
                return;
            }

            // Dropping the observers and alarms releases the references this item holds before
            // base disposal.
            _alarmNotifierObservers.Clear();
            _alarms.Clear();

            base.Dispose(disposing);
        }
    }
}
