/*
 * View model for one row of the layer flyout, wrapping a MapLayer and pushing its Visible switch
 * onto the layer's IsVisible. The headline comes from the layer's FlyoutName or, when that is
 * blank, from a table of fallback names by layer type. Later Name changes on the layer update the
 * headline through a PropertyChanged subscription. Children and Commands hold nested rows and row
 * buttons. The layer constructors subscribe to the layer, and Dispose removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using VideoOS.Platform;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers.LegacyLinks;
using VideoOS.RemoteClient.GisMapData.MapLayers.Links;
using VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    public class LayerVisibilityItemData : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Fallback headlines are keyed by exact runtime type because GetType() is used. A subclass
        /// of a listed type finds no entry, and its headline stays unchanged.
        /// </summary>
        private static readonly Dictionary<Type, string> _layerNames = new Dictionary<Type, string>
        {
            {typeof(ShapeFileMapLayer), Strings.LayerFlyoutBaseLayer},
            {typeof(CadMapLayer), Strings.LayerFlyoutBaseLayer},
            {typeof(ImageMapLayer), Strings.LayerFlyoutBaseLayer},
            {typeof(OpenStreetMapLayer), Strings.LayerFlyoutBaseLayer},
            {typeof(BingMapLayer), Strings.LayerFlyoutBaseLayer},
            {typeof(GoogleMapLayer), Strings.LayerFlyoutBaseLayer},
            {typeof(LinkItemsMapLayer), Strings.LayerFlyoutLinks},
            {typeof(LegacyLinkItemsMapLayer), Strings.LayerFlyoutLegacyLinks},
            {typeof(BuildingMapLayer), Strings.LayerFlyoutBuildings}
        };

        private bool _visible;
        private bool _disposed;

        /// <summary>
        /// Null for rows built with the protected constructor, such as group or "none" rows.
        /// </summary>
        internal MapLayer Layer { get; }
        private string _headline;
        public string Headline
        {
            get { return _headline; }
            protected set { SetProperty(ref _headline, value, nameof(Headline)); }
        }
        public virtual bool Visible
        {
            get { return _visible; }
            set
            {
                if (SetProperty(ref _visible, value, nameof(Visible)))
                {
                    // The shown subclasses built without a layer override Visible, so they do not
                    // reach this line.
                    Layer.IsVisible = value;
                    // Telemetry is sent only for real changes, not for re-setting the same value.
                    HandleTelemetry_SetPropertyVisible(value);
                }
            }
        }
        /// <summary>
        /// The base class never changes this. A parent group row writes it before hiding its
        /// children and reads it when showing them again.
        /// </summary>
        public bool WasVisible { get; set; }
        /// <summary>
        /// Rows without a layer report false.
        /// </summary>
        public virtual bool IsGeographic { get { return Layer?.IsGeographic ?? false; } }

        private ObservableCollection<LayerVisibilityItemData> _children = new ObservableCollection<LayerVisibilityItemData>();
        public ObservableCollection<LayerVisibilityItemData> Children
        {
            get
            {
                return _children;
            }

            set
            {
                if (_children != value)
                {
                    SetProperty(ref _children, value, nameof(Children));
                }
            }
        }

        private ObservableCollection<LayerVisibilityItemCommandData> _commands = new ObservableCollection<LayerVisibilityItemCommandData>();
        public ObservableCollection<LayerVisibilityItemCommandData> Commands
        {
            get
            {
                return _commands;
            }
            set
            {
                if (_commands != value)
                {
                    SetProperty(ref _commands, value, nameof(Commands));
                }
            }
        }

        /// <summary>
        /// Leaves Layer null and subscribes to nothing, so Dispose has nothing to detach.
        /// </summary>
        protected LayerVisibilityItemData()
        {
        }

        internal LayerVisibilityItemData([NotNullAttribute]string headline, [NotNullAttribute]MapLayer layer)
        {
            headline.NullCheck();
            layer.NullCheck();

            Layer = layer;
            Headline = headline;
            // The field is set directly, so building a row neither writes back to the layer nor
            // sends telemetry.
            _visible = Layer.IsVisible;
            // The layer holds a reference to this row through the handler until Dispose removes
            // it.
            Layer.PropertyChanged += Layer_PropertyChanged;
        }

        internal LayerVisibilityItemData([NotNullAttribute]MapLayer layer, ObservableCollection<LayerVisibilityItemCommandData> commands = null)
        {
            layer.NullCheck();

            Layer = layer;
            // FlyoutName is used only here. Later updates come from Name through
            // Layer_PropertyChanged.
            UpdateHeadline(Layer.FlyoutName);
            _visible = Layer.IsVisible;
            // A layer without commands keeps the empty command list.
            Commands = commands ?? Commands;
            Layer.PropertyChanged += Layer_PropertyChanged;
        }

        private void UpdateHeadline(string newHeadline)
        {
            // Example: "Floor 2" is used as given. For a blank or whitespace name on a
            // CadMapLayer, the table supplies the base layer string. For a type not in the table,
            // the headline is left as it was, which is null on a new row.
            if (string.IsNullOrWhiteSpace(newHeadline) == false)
            {
                Headline = newHeadline;
            }
            else
            {
                string headline;
                if (_layerNames.TryGetValue(Layer.GetType(), out headline))
                {
                    Headline = headline;
                }
            }
        }

        private void Layer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Name changes refresh the headline. If the new Name is blank, the type table is
            // used instead.
            if (e.PropertyName == nameof(Layer.Name))
            {
                UpdateHeadline(Layer.Name);
            }
        }

        private void HandleTelemetry_SetPropertyVisible(bool value)
        {
            ClientControl.Instance.TelemetryClient.TrackEvent(
                "Layer visibility changed",
                new Dictionary<string, string>
                {
                    {"Option type", Layer.GetType().Name},
                    {"To state", value.ToString()}
                },
                null);
        }

        public override string ToString()
        {
            // Invariant formatting gives, for example, "Links[0] Visible:True WasVisible:False".
            return FormattableString.Invariant($"{Headline}[{Children?.Count}] Visible:{Visible} WasVisible:{WasVisible}");
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (_disposed) return;

            _disposed = true;

            // Rows from the protected constructor have no layer and no handler to remove.
            if (Layer != null) Layer.PropertyChanged -= Layer_PropertyChanged;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
