/*
 * Shows a group of clustered point map items as a single marker. SetMapItemCluster stores the
 * cluster, moves the marker to the cluster's position and takes the highest item z-index. While a
 * cluster is held, the marker observes every device and access control unit item in it and
 * re-raises HasAlarms whenever one of them reports. Those subscriptions are disposed when the
 * cluster is replaced or released. Selection and z-order are applied to the items of the cluster,
 * and property changes are published through INotifyPropertyChanged so bindings can follow them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.MapItemView;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;
using ThinkGeo.Core;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers
{
    public abstract class ClusterMarkerBase<TMapItem> : MapItemMarkerBase<TMapItem>, IClusterMarker, INotifyPropertyChanged, IObserver<bool>
        where TMapItem : class, IPointMapItem
    {
        private MapItemCluster _mapItemCluster;

        private bool _isSelected;

        private bool _isPartiallySelected;

        private int _zIndex;

        /// <summary>
        /// The cast always holds, because the constructor only accepts an IClusteringOverlay as
        /// host.
        /// </summary>
        [NotNull]
        protected new IClusteringOverlay Host => (IClusteringOverlay)base.Host;

        /// <summary>
        /// A fresh GUID is made for each marker instance, so the marker's identity stays separate
        /// from the ids of the items it groups. MoveToTop hands this id to the host.
        /// </summary>
        public override string Id { get; } = Guid.NewGuid().ToString();

        private readonly List<IDisposable> _alarmUnsubscribers = new List<IDisposable>();

        protected ClusterMarkerBase([NotNull] IClusteringOverlay host, [NotNull] TMapItem mapItem, PointShape position, [NotNull] IThinkGeoMapExtentManager mapExtentManager, [NotNull] IGisMapViewModel viewModel)
            : base(host, mapItem, position, mapExtentManager, viewModel)
        {
            // AddEventHandlers here is undone by RemoveEventHandlers in Close.
            AddEventHandlers();
        }

        public override void Close()
        {
            RemoveEventHandlers();

            // Focus goes back to the map control before the marker closes, so it does not stay on
            // the closing marker.
            if (IsFocused)
            {
                Host.Host.MapControl.Focus();
            }

            // Clearing IsSelected on a super cluster raises a change notification before the base
            // close runs.
            if (IsSuperCluster)
            {
                IsSelected = false;
            }

            base.Close();
        }

        public override int ZIndex => _zIndex;

        public override int SetZIndex(int zIndexValue)
        {
            // Items are renumbered in their current stacking order from zIndexValue upward, and
            // the lambda advances the captured counter. For example, items at 5, 2 and 9 with
            // zIndexValue 10 become 10, 11 and 12, and the counter ends at 13.
            MapItems.OrderBy(i => i.ZIndex).ForEach(i => i.ZIndex = zIndexValue++);

            // The marker takes the last number handed out (12 in the example). With no items, this
            // is zIndexValue - 1.
            _zIndex = zIndexValue - 1;

            return ZIndex;
        }

        public override bool IsClusterMarker => true;

        /// <summary>
        /// This is true as soon as any one item in the cluster is building aware.
        /// </summary>
        public override bool IsBuildingAware => MapItems.Any(i => i.IsBuildingAware);

        public override bool SupportsDragDrop => false;

        [SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global", Justification = "Overriding is done in derived classes")]
        public override bool IsPermanentMarker => false;

        #region Implementation of IClusteringMarker

        /// <summary>
        /// It is false while no cluster is assigned.
        /// </summary>
        public bool IsSuperCluster => MapItemCluster?.IsSuperCluster ?? false;

        #endregion

        public ImageSource ClusterImage { get; }

        bool ISelectableMarker.IsSelected => IsSelected;

        bool ISelectableMarker.IsPartiallySelected => IsPartiallySelected;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // A notification fires only on a real change, so setting the same value twice
                // raises nothing.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        public bool IsPartiallySelected
        {
            get => _isPartiallySelected;
            set
            {
                if (value != _isPartiallySelected)
                {
                    _isPartiallySelected = value;
                    OnPropertyChanged(nameof(IsPartiallySelected));
                }
            }
        }

        #region Implementation of IClusterMarker

        public MapItemCluster MapItemCluster
        {
            get => _mapItemCluster;
            private set
            {
                // The old subscriptions are disposed before the new cluster is stored and
                // subscribed, so the marker stops listening to items it no longer shows.
                UnsubscribeFromAlarms();
                _mapItemCluster = value;

                SubscribeToDevices(_mapItemCluster);
                SubscribeToAcUnits(_mapItemCluster);

                OnPropertyChanged(nameof(HasAlarms));
                OnPropertyChanged(nameof(MapItemCluster));
            }
        }

        /// <summary>
        /// The value is recomputed from the current items on every read. Bindings are told to
        /// re-read it by the MapItemCluster setter and by OnNext.
        /// </summary>
        public bool HasAlarms => MapItems.OfType<IAlarmObserver>().Any(m => m.HasAlarms);

        public string GetAlarmSourceTooltipText => RetrieveAlarmSourceTooltipText();

        private string RetrieveAlarmSourceTooltipText()
        {
            var alarmTooltip = String.Empty;

            // The count is of items that have alarms, not of alarms. For example, three alarmed
            // items give the first alarm name of the first item, then a line built from
            // AlarmTooltip_MoreAlarms with 2.
            var observers = MapItems.OfType<IAlarmObserver>().Where(x => x.HasAlarms).ToList();
            var count = observers.Count;

            if (count > 0)
            {
                var alarmViewModels = observers.First().Alarms.ToList();

                alarmTooltip = alarmViewModels.Any() ? alarmViewModels.First().Name : string.Empty;

                if (count > 1)
                {
                    alarmTooltip += "\n" + string.Format(CultureInfo.CurrentCulture, Strings.AlarmTooltip_MoreAlarms, count - 1);
                }
            }

            return alarmTooltip;
        }

        /// <summary>
        /// Each read returns a new list. It is an empty list, never null, when there is no cluster
        /// or the cluster has no items.
        /// </summary>
        public override List<IPointMapItem> MapItems => _mapItemCluster?.MapItems?.ToList() ?? new List<IPointMapItem>();

        /// <summary>
        /// Setting a map item cluster will update the position to represent the cluster.
        /// </summary>
        /// <param name="cluster"></param>
        public virtual void SetMapItemCluster([CanBeNull] MapItemCluster cluster)
        {
            MapItemCluster = cluster;

            // _zIndex becomes the highest item z-index, or 0 for a null or empty cluster. For
            // example, items at 3, 7 and 5 give 7.
            _zIndex = MapItems.OrderByDescending(i => i.ZIndex)?.FirstOrDefault()?.ZIndex ?? 0;

            // When the cluster is null, the marker keeps its previous position.
            if (cluster != null)
            {
                Position = cluster.Position.FromLatLongToBing().ToPoint();
            }
        }

        public void ReleaseMapItemCluster()
        {
            // The list is cleared here, so the unsubscribe inside the setter finds nothing left to
            // dispose.
            UnsubscribeFromAlarms();
            SetMapItemCluster(null);
        }

        private void UnsubscribeFromAlarms()
        {
            _alarmUnsubscribers.ForEach(x => x.Dispose());
            _alarmUnsubscribers.Clear();
        }

        /// <summary>
        /// The value pushed is ignored. Any notification only makes bindings re-read HasAlarms,
        /// which is recomputed from all items.
        /// </summary>
        public void OnNext(bool value)
        {
            OnPropertyChanged(nameof(HasAlarms));
        }

        /// <summary>
        /// Errors and completion from an observed item change nothing here. The subscription stays
        /// in _alarmUnsubscribers until the cluster changes.
        /// </summary>
        public void OnError(global::System.Exception error)
        {
        }

        public void OnCompleted()
        {
        }

        private void SubscribeToDevices(MapItemCluster mapItemCluster)
        {
            if (mapItemCluster != null)
            {
                // Only DeviceMapItem items are subscribed here, and a null unsubscriber is not
                // stored.
                foreach (var deviceViewModel in mapItemCluster.MapItems.OfType<DeviceMapItem>())
                {
                    var unsubscriber = deviceViewModel.Subscribe(this);
                    if (unsubscriber != null)
                    {
                        _alarmUnsubscribers.Add(unsubscriber);
                    }
                }
            }
        }

        private void SubscribeToAcUnits(MapItemCluster mapItemCluster)
        {
            if (mapItemCluster != null)
            {
                foreach (var accessControlUnitMapItem in mapItemCluster.MapItems.OfType<AccessControlUnitMapItem>())
                {
                    var unsubscriber = accessControlUnitMapItem.Subscribe(this);
                    _alarmUnsubscribers.Add(unsubscriber);
                }
            }
        }

        #endregion

        #region Selection
        protected override bool IsContentSelectable { get => true; }
        /// <summary>
        /// Content counts as selected when the cluster is fully or partially selected.
        /// </summary>
        protected override bool IsContentSelected { get => (IsSelected || IsPartiallySelected); }

        public override bool Select(SelectionOptions options)
        {
            // The predicate accepts every item, so selection covers the whole cluster.
            return ClusterSelectionHelper.SelectInCluster(this, _ => true, options);
        }

        public override bool Deselect(SelectionOptions options)
        {
            // Deselection always reports success, whatever the helper did.
            ClusterSelectionHelper.DeselectInCluster(this, _ => true);
            return true;
        }

        internal override void MoveToTop()
        {
            Host.MoveToTop(Id);
        }

        #endregion
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CanBeNull] string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        protected override void Dispose(bool disposing)
        {
            // This returns early when the marker is already disposed or when the call comes from a
            // finalizer (disposing false).
            if (_disposed || !disposing)
            {
                return;
            }

            // The field is cleared directly rather than through MapItemCluster, so no
            // PropertyChanged is raised during disposal.
            _mapItemCluster = null;

            base.Dispose(true);
        }
    }
}
