/*
 * Places an access control unit on the smart map as a selectable point item, keeps its marker icon
 * in step with the unit's live state, and tracks the alarms raised on it. The unit is looked up
 * through the access control connector's system managers, either in the full constructor or in
 * Load from a saved datagram. Load then starts a state fetch and subscribes to pushed state
 * changes. Both paths update the icon under one lock, gated by a sequence number. Alarm lists
 * arrive through OnNext and are swapped under a second lock, and subscribed observers are told
 * when the set really changed. Save writes a moved position back to the access control system, and
 * Delete clears that position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.State;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.Model;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.Gis;
using VideoOS.Shared.QuadaRo;
using VideoOS.Utilities.Validation;
using AlarmPermissions = VideoOS.RemoteClient.GisMapData.Utilities.AlarmPermissions;

namespace VideoOS.RemoteClient.GisMapData.MapItems.AccessControl
{
    /// <summary>
    /// Serialized through the local data type at the end of this file, which also carries the
    /// resolved unit object.
    /// </summary>
    [Datagram(typeof(AccessControlUnitMapItemData))]
    public class AccessControlUnitMapItem : PointMapItem, IDeletableMapItem, IStateChangeReceiver, IAlarmObserver, IObservable<bool>
    {
        /// <summary>
        /// Pixel size at which SetIcon renders each icon before converting it to a bitmap source.
        /// </summary>
        private const int IconPixelWidth = 24;
        private const int IconPixelHeight = 24;

        /// <summary>
        /// Shared by all instances and used only by the acknowledge command.
        /// </summary>
        private static readonly IAlarmInteraction AlarmInteraction = new AlarmInteraction();
        /// <summary>
        /// Guards both _alarms and _alarmNotifierObservers, so alarm swaps and observer changes
        /// never interleave.
        /// </summary>
        private readonly object _alarmsNotifiersLockObject = new object();
        private readonly List<AlarmViewModel> _alarms = new List<AlarmViewModel>();
        /// <summary>
        /// A set, so subscribing the same observer twice keeps one entry and it is notified once
        /// per change.
        /// </summary>
        private readonly HashSet<IObserver<bool>> _alarmNotifierObservers = new HashSet<IObserver<bool>>();
        private readonly bool _disposed;
        /// <summary>
        /// Serializes icon updates coming from the thread-pool continuation in Load and from
        /// StateChanged pushes.
        /// </summary>
        private readonly object _statusLock = new object();
        private Guid _acUnitId;
        private List<ItemOutline> _itemOutlines;
        private VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager _systemManager;
        /// <summary>
        /// Highest state sequence number applied so far. It starts at 0, so a state whose SeqNo is
        /// 0 or lower is never applied.
        /// </summary>
        private long _statusNo;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlUnitMapItem"/> class.
        /// </summary>
        /// <param name="hostLayer">The host layer.</param>
        /// <param name="constructorAction">The constructor action.</param>
        public AccessControlUnitMapItem(IMapLayer hostLayer, MapItemConstructorActions constructorAction)
            : base(hostLayer, constructorAction)
        {
            // The command has no can-execute check of its own; CanAcknowledgeAlarms carries those
            // conditions.
            AcknowledgeAlarmsCommand = new DelegateCommand(_ => { AlarmInteraction.Acknowledge(this); });

            // Each constructor shows the unspecified icon until a real state arrives.
            SetIcon(IconHandler.GetUnspecifiedIconKey());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlUnitMapItem"/> class.
        /// </summary>
        /// <param name="hostLayer">The map layer that contains the <see cref="AccessControlUnitMapItem"/> object.</param>
        /// <param name="systemId">The access control sbsystem's GUID.</param>
        public AccessControlUnitMapItem(IMapLayer hostLayer, Guid systemId)
            : base(hostLayer, MapItemConstructorActions.Loaded)
        {
            // Only the system id is known here; AcUnitItem stays null until Load resolves it.
            AcSystemId = systemId;
            AcknowledgeAlarmsCommand = new DelegateCommand(_ => { AlarmInteraction.Acknowledge(this); });

            SetIcon(IconHandler.GetUnspecifiedIconKey());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlUnitMapItem"/> class.
        /// </summary>
        /// <param name="hostLayer">The map layer that contains the <see cref="AccessControlUnitMapItem"/> object.</param>
        /// <param name="acUnit">The access control unit item.</param>
        public AccessControlUnitMapItem(IMapLayer hostLayer, AccessControlUnit acUnit)
            : base(hostLayer, MapItemConstructorActions.Loaded)
        {
            // The unit object is stored, but AcUnitId and AcSystemId are not taken from it.
            AcUnitItem = acUnit;
            AcknowledgeAlarmsCommand = new DelegateCommand(_ => { AlarmInteraction.Acknowledge(this); });

            SetIcon(IconHandler.GetUnspecifiedIconKey());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlUnitMapItem"/> class.
        /// </summary>
        /// <param name="hostLayer">The map layer that contains the <see cref="AccessControlUnitMapItem"/> object.</param>
        /// <param name="acConnector">The underlying access control connector.</param>
        /// <param name="systemId">The access control sbsystem's GUID.</param>
        /// <param name="position">The map position.</param>
        /// <param name="acUnitId">The access control unit's GUID</param>
        public AccessControlUnitMapItem(IMapLayer hostLayer, IAccessControlConnector acConnector, Guid systemId, MapPoint position, Guid acUnitId)
            : base(hostLayer, position, Guid.Empty)
        {
            _acUnitId = acUnitId;
            AcSystemId = systemId;
            // If no manager has this id, or the element is not an AccessControlUnit, AcUnitItem
            // and the name below stay null.
            _systemManager = acConnector.AccessControlSystemManagers.FirstOrDefault(sm => sm.Id == AcSystemId);
            AcUnitItem = _systemManager?.GetAccessControlElement(_acUnitId) as AccessControlUnit;

            _name = AcUnitItem?.Name;

            AcknowledgeAlarmsCommand = new DelegateCommand(_ => { AlarmInteraction.Acknowledge(this); });

            SetIcon(IconHandler.GetUnspecifiedIconKey());
        }

        [Datafield]
        public virtual Guid AcUnitId
        {
            get => _acUnitId;
            // ORing keeps an earlier dirty flag; an assignment that SetProperty reports as no
            // change leaves the flag as it was.
            set => IsDirty |= SetProperty(ref _acUnitId, value, nameof(AcUnitId));
        }

        /// <summary>
        /// Gets the access control system's GUID.
        /// </summary>
        [Datafield]
        public Guid AcSystemId { get; private set; }

        public AccessControlUnit AcUnitItem { get; private set; }

        /// <summary>
        /// Gets if the item can be selected.
        /// </summary>
        public override bool CanSelect => true;

        /// <summary>
        /// Gets or sets the <see cref="ItemOutline"/> collection.
        /// </summary>
        public List<ItemOutline> ItemOutlines
        {
            get => _itemOutlines;
            // Unlike AcUnitId, changing the outlines does not mark the item dirty.
            set => SetProperty(ref _itemOutlines, value, nameof(ItemOutlines));
        }

        public Guid DeviceId => AcUnitId;

        /// <summary>
        /// Always the master site's server, which is also what the alarm permission check uses.
        /// </summary>
        public ServerId ServerId => EnvironmentManager.Instance.MasterSite.ServerId;

        /// <summary>
        /// Gets the associated <see cref="AlarmViewModel"/> collection.
        /// </summary>
        [NotNull]
        public IEnumerable<AlarmViewModel> Alarms
        {
            get
            {
                IEnumerable<AlarmViewModel> alarms;
                lock (_alarmsNotifiersLockObject)
                {
                    // Returns a copy taken under the lock, so callers can enumerate while OnNext
                    // replaces the list.
                    alarms = _alarms.ToList();
                }

                return alarms;
            }
        }

        public DelegateCommand AcknowledgeAlarmsCommand { get; private set; }

        /// <summary>
        /// All four must hold: not in setup mode, at least one alarm, exactly one selected map
        /// item, and alarm write permission on the master site.
        /// </summary>
        public bool CanAcknowledgeAlarms => !Model.ModelController.IsApplicationInSetupMode
                                            && HasAlarms
                                            && IsSingleSelection
                                            && HasAlarmAcknowledgePermission;

        private bool IsSingleSelection
        {
            get
            {
                var selectedItems = Layer.Model.ModelController.SelectedItems;
                // True for exactly one item (something exists and nothing follows the first)
                // without counting the whole sequence.
                return selectedItems.Any() && !selectedItems.Skip(1).Any();
            }
        }

        private bool HasAlarmAcknowledgePermission => AlarmPermissions.WritePermissions(ServerId);

        /// <summary>
        /// Each call takes a fresh snapshot under the lock.
        /// </summary>
        public bool HasAlarms => Alarms.Any();

        /// <summary>
        /// How the marker shows the unit (its label shows while this is Normal, which it always is in this version).
        /// </summary>
        public UIEvaluationState UIEvaluationState { get; set; } = UIEvaluationState.Normal;

        public bool CanShowAlarmTooltip => HasAlarms;

        /// <summary>
        /// Gets the alarm source tooltip text.
        /// </summary>
        /// <value>The alarm source tooltip text.</value>
        public string GetAlarmSourceTooltipText => RetrieveAlarmSourceTooltipText();

        public bool IsRelated => false;

        public override bool BeginEdit(MapItemEditContext context)
        {
            // Default, DragIntoMap and EditSetting enter edit mode and return true. EditOnMap and
            // Drag are refused, and any other value throws.
            switch (context)
            {
                case MapItemEditContext.Default:
                case MapItemEditContext.DragIntoMap:
                case MapItemEditContext.EditSetting:
                    return IsEditMode = true;
                case MapItemEditContext.EditOnMap:
                case MapItemEditContext.Drag:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(nameof(context), context, null);
            }
        }

        private void EnsureAccessUnitLayerIsVisible()
        {
            // The cast throws if the host layer is not an AccessUnitMapLayer. The layer, unit
            // titles and background disks are turned on so the activated unit is seen.
            var acLayer = (AccessUnitMapLayer)Layer;
            acLayer.IsVisible = true;
            acLayer.IsAcUnitTitleVisible = true;
            acLayer.IsAcUnitBackgroundDiskVisible = true;
        }

        public override void EndEdit() { }

        /// <summary>
        /// Order matters: base activation, make the layer visible, select this item alone, then, if
        /// the item sits in a building, activate the building and pick a level holding the item.
        /// </summary>
        public override async Task ForceActivateAsync()
        {
            await base.ForceActivateAsync();

            EnsureAccessUnitLayerIsVisible();
            Select(new SelectionOptions(SelectionType.SingleItem, false));

            var building = ((IIndexerHost)Layer).Indexer.IsInBuilding(this);
            if (building != null)
            {
                var success = await building.Host.ActivateBuildingAsync(building);
                if (success)
                {
                    if (building.LevelsLoadState == LoadStates.Fetching)
                    {
                        // Levels are still being fetched, so choosing a level waits for
                        // LevelsLoaded. The handler detaches itself after its first run.
                        building.LevelsLoaded += MapBuilding_LevelsLoaded;
                    }
                    else
                    {
                        SelectMapItemBuildingLevel(building);
                    }
                }
            }
        }

        private void MapBuilding_LevelsLoaded(object sender, EventArgs e)
        {
            SelectMapItemBuildingLevel((IMapBuilding)sender);
            ((IMapBuilding)sender).LevelsLoaded -= MapBuilding_LevelsLoaded;
        }

        private void SelectMapItemBuildingLevel(IMapBuilding mapBuilding)
        {
            if (mapBuilding != null)
            {
                // Levels that contain an item whose Id equals this item's Id.
                var mapLevelsWithMapItems = mapBuilding.Levels.Where(x => x.Items.FirstOrDefault(y => y.Id == Id) != null).ToList();
                if (mapLevelsWithMapItems.Any())
                {
                    // Keeps the current level if it holds the item, otherwise takes the first
                    // match. Example: levels 1 and 3 hold it and level 2 is selected, so level 1
                    // is chosen.
                    var mapLevel = mapLevelsWithMapItems.FirstOrDefault(x => x == mapBuilding.SelectedLevel);
                    if (mapLevel == null) { mapLevel = mapLevelsWithMapItems.ElementAt(0); }
                    mapBuilding.SelectedLevel = mapLevel;
                }
            }
        }

        public override object Save(UIContext context)
        {
            // Writes back only when latitude or longitude differs exactly from the unit's stored
            // values, so an unmoved item causes no call to the system.
            if (AcUnitItem != null && (Position.Latitude != AcUnitItem.Position.Latitude || Position.Longitude != AcUnitItem.Position.Longitude))
            {
                // The remaining positioning components are written as zero.
                AcUnitItem.Position = new PositioningInformation(Position.Latitude, Position.Longitude, 0d, 0d, 0d);
                Layer.Model.AccessControlConnector.SetAccessUnitPosition(AcSystemId, AcUnitId, Position.Latitude, Position.Longitude);
            }
            // Cleared even when nothing was written back.
            IsDirty = false;

            // Returns the local datagram type so the resolved unit object travels with the saved
            // data.
            return new AccessControlUnitMapItemData
            {
                Id = Id,
                IconId = IconId,
                Position = (VideoOS.GisMapSharedData.DataContracts.Position)Position,
                Name = Name,
                Note = Note,
                ACSystemId = AcSystemId,
                AcUnit = AcUnitItem,
                ACUnitId = AcUnitId,
                LayerId = Layer.Id
            };
        }

        public override bool Load(object datagram, UIContext context)
        {
            // A datagram of another type throws on the cast; null passes the cast and is rejected
            // on the next line.
            var accessUnitData = (AccessControlUnitMapItemData)datagram;

            if (accessUnitData == null) { throw new ArgumentNullException(nameof(datagram)); }

            AcUnitId = accessUnitData.ACUnitId;
            AcSystemId = accessUnitData.ACSystemId;
            // Resolves through the model's connector, matching the system manager by id as the
            // full constructor does.
            _systemManager = Model.AccessControlConnector.AccessControlSystemManagers.FirstOrDefault(ac => ac.Id == AcSystemId);
            AcUnitItem = _systemManager?.GetAccessControlElement(AcUnitId) as AccessControlUnit;

            var acUnitData = (AccessControlUnitMapItemData)null;
            // When the unit resolves, its own id, name and position replace the saved ones; X
            // takes longitude and Y latitude. Icon, note and layer are not copied in this case.
            if (AcUnitItem != null)
            {
                var pos = AcUnitItem.Position;

                acUnitData = new AccessControlUnitMapItemData
                {
                    Id = AcUnitItem.Id,
                    ACUnitId = accessUnitData.ACUnitId,
                    ACSystemId = accessUnitData.ACSystemId,
                    Position = new GisMapSharedData.DataContracts.Position { X = pos.Longitude, Y = pos.Latitude, Z = 0.0 },
                    Name = AcUnitItem.Name
                };
            }

            // Falls back to the saved datagram when the unit could not be resolved.
            var loaded = base.Load(acUnitData ?? datagram, context);

            // Not awaited; the continuation runs on the thread pool, and Load returns before the
            // icon reflects the real state.
            var acStateTask = Model.AccessControlConnector.GetAccessUnitStateAsync(AcSystemId, AcUnitId);
            acStateTask.ContinueWith(state =>
            {
                lock (_statusLock)
                {
                    // Applies the result only if it is newer than anything applied. Example: a
                    // pushed state with SeqNo 7 is shown, then this fetch returns SeqNo 5, which
                    // is ignored.
                    if (_statusNo < state.Result.SeqNo)
                    {
                        _statusNo = state.Result.SeqNo;
                        SetIcon(state.Result.IconKey);
                    }
                }
            }, TaskScheduler.Default);

            var accessControlStateChangeManager = Model.AccessControlConnector.AccessControlStateChangeManager;
            // Registers for pushes only when the connector exposes a state change manager.
            accessControlStateChangeManager?.Subscribe(AcUnitId, this);

            // Reset because setting AcUnitId above can mark the item dirty.
            IsDirty = false;
            return loaded;
        }

        public void Delete(UIContext context)
        {
            if (AcUnitItem != null)
            {
                // Clears the unit's stored position using the empty point's text.
                AcUnitItem.Position = new PositioningInformation(GisPoint.EmptyPoint.ToString(), 0d, 0d, 0d);
            }
            // The system position is reset to 0,0 even when the unit itself was never resolved.
            Model.AccessControlConnector.SetAccessUnitPosition(AcSystemId, AcUnitId, 0d, 0d);
            var accessControlStateChangeManager = Model.AccessControlConnector.AccessControlStateChangeManager;
            accessControlStateChangeManager?.Unsubscribe(AcUnitId, this);
        }

        public void StateChanged(AccessControlStateChange accessControlStateChange)
        {
            // Same sequence gate as the fetch in Load, so pushes and the initial fetch can arrive
            // in any order.
            lock (_statusLock)
            {
                if (_statusNo < accessControlStateChange.AccessControlState.SeqNo)
                {
                    _statusNo = accessControlStateChange.AccessControlState.SeqNo;
                    var state = accessControlStateChange.AccessControlState;
                    SetIcon(state.IconKey);
                }
            }
        }

        private void SetIcon(Guid iconKey)
        {
            // IconId keeps the key, and the displayed image is rendered from that key at 24 by 24
            // pixels.
            IconId = iconKey;

            var icon = IconHandler.GetIcon(iconKey);
            var image = IconHandler.IconToBitmap(icon, IconPixelWidth, IconPixelHeight);
            var iconImage = BitmapConverter.ConvertImageToBitmapSource(image, true);

            IconImage = iconImage;
        }

        /// <summary>
        /// Subscribes the specified observer for alarm signals.
        /// This allows the caller to know wether the alarm has actually updated the state. 
        /// </summary>
        /// <param name="observer">The observer.</param>
        /// <returns>A <see cref="T:VideoOS.RemoteClient.GisMapData.Common.Reactive.Unsubscriber`1" />
        /// Allowing the observer to unsubscribe.</returns>
        public IDisposable Subscribe(IObserver<bool> observer)
        {
            lock (_alarmsNotifiersLockObject)
            {
                _alarmNotifierObservers.Add(observer);
            }

            // Disposing the returned object calls Unsubscribe for this observer.
            var unsubscriber = new Unsubscriber<bool>(Unsubscribe, observer);
            return unsubscriber;
        }

        private void Unsubscribe(IObserver<bool> observer)
        {
            lock (_alarmsNotifiersLockObject)
            {
                _alarmNotifierObservers.Remove(observer);
            }
        }

        private bool SetAlarms([NotNull] List<AlarmViewModel> newAlarms)
        {
            // Throws for a null list before taking the lock.
            newAlarms.NullCheck();

            lock (_alarmsNotifiersLockObject)
            {
                // An unchanged set leaves the list as it is, raises no notifications and returns
                // false.
                if (AlarmSetComparer.SameAlarms(_alarms, newAlarms)) return false;

                _alarms.Clear();
                _alarms.AddRange(newAlarms);
            }

            // Notifications are raised after the lock is released.
            OnPropertyChanged(nameof(Alarms));
            OnPropertyChanged(nameof(HasAlarms));
            OnPropertyChanged(nameof(CanShowAlarmTooltip));

            return true;
        }

        /// <summary>
        /// Completion from the alarm source is ignored; the last alarm set stays in place.
        /// </summary>
        public void OnCompleted()
        {
        }

        /// <summary>
        /// Errors from the alarm source are ignored as well.
        /// </summary>
        public void OnError(Exception error)
        {
        }

        public void OnNext(IEnumerable<AlarmViewModel> value)
        {
            var gotNewAlarms = SetAlarms(value.ToList());
            // Observers hear only about real changes, and each one receives true.
            if (!gotNewAlarms) return;

            lock (_alarmsNotifiersLockObject)
            {
                // Observers are called while the lock is held, so Subscribe and Unsubscribe calls
                // from other threads wait until notification ends.
                foreach (var observer in _alarmNotifierObservers)
                {
                    observer.OnNext(true);
                }
            }
        }

        /// <summary>
        /// Retrieves the alarm source tooltip text.
        /// </summary>
        /// <returns>The alarm source tooltip text.</returns>
        private string RetrieveAlarmSourceTooltipText()
        {
            // Stays empty when there are no alarms.
            var tooltipText = string.Empty;

            // Each read of Alarms copies the list, so the count and the first name come from
            // separate snapshots.
            var nrOfAlarms = Alarms.Count();
            if (nrOfAlarms > 1)
            {
                // Example: with 3 alarms the text is the first alarm's name, a newline, then the
                // more-alarms text formatted with 2.
                tooltipText = Alarms.First().Name + "\n" + string.Format(CultureInfo.CurrentCulture, Strings.AlarmTooltip_MoreAlarms, nrOfAlarms - 1);
            }
            else if (nrOfAlarms > 0)
            {
                tooltipText = Alarms.First().Name;
            }

            return tooltipText;
        }

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only for an explicit dispose; the finalizer path returns at once.
            if (_disposed || !disposing) { return; }

            // Drops all observers and alarms before base disposal.
            _alarmNotifierObservers.Clear();
            _alarms.Clear();

            base.Dispose(true);
        }
    }

    /// <summary>
    /// Adds the live AccessControlUnit object to the shared data contract, so Save can hand it on
    /// with the other fields.
    /// </summary>
    internal sealed class AccessControlUnitMapItemData : GisMapSharedData.DataContracts.Item.AccessControlUnitMapItemData, ILocalDatagram
    {
        public AccessControlUnit AcUnit { get; set; }
    }
}
