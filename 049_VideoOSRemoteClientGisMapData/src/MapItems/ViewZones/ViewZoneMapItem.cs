using System;
using System.ComponentModel;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Exceptions;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.GisMapData.MapItems.ViewZones
{
    /// <summary>
    /// View zone of a camera item. Its direction, field of view and depth are stored on the server
    /// camera, not in a map datagram of its own.
    /// </summary>
    [Datagram(typeof(ViewZoneDeviceMapItemData))]
    public class ViewZoneMapItem : MapItem, IDependentItem
    {
        public event EventHandler StateReset = (a, b) => { };

        double _viewDirection;
        double _fieldOfView;
        double _viewDepth;
        private IMapItem _dependsOn;

        private static double DefaultCoverageDepth => 20.0;

        /// <summary>
        /// Normalized field of view as a fraction of a full turn: 0.2 × 360 = 72 degrees.
        /// </summary>
        private static double DefaultFieldOfView => 0.2; // 0.2 corresponds to 72 degrees.

        /// <summary>
        /// Throws if DependsOn is not a CameraMapItem.
        /// </summary>
        public Guid DeviceId => ((CameraMapItem)DependsOn).Camera.DeviceId;

        public VideoOS.Platform.ServerId ServerId => VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId;

        public ViewZoneMapItem(IMapLayer hostLayer, MapItemConstructorActions constructorAction) : base(hostLayer, constructorAction)
        {
        }

        public ViewZoneMapItem(IMapLayer hostLayer, Guid dependentCameraId) : base(hostLayer, MapItemConstructorActions.CreatedByUser)
        {
            DependsOnId = dependentCameraId;
            var camera = Layer.Model.ServerConfiguration.GetCamera(dependentCameraId);
            // A depth of about zero counts as unset and becomes 20.
            ViewDepth = Math.Abs(camera.CoverageDepth) < 0.00000001 ? DefaultCoverageDepth : camera.CoverageDepth;
            ViewDirection = GisUtility.ToDenormalizedDirection(camera.CoverageDirection);
            FieldOfView = GisUtility.ToDenormalizedFieldOfView((Math.Abs(camera.CoverageFieldOfView) < 0.00000001 ? DefaultFieldOfView : camera.CoverageFieldOfView));
        }

        [Datafield]
        public double ViewDirection
        {
            get => _viewDirection;
            set => IsDirty |= SetProperty(ref _viewDirection, value, nameof(ViewDirection));
        }
        [Datafield]
        public double FieldOfView
        {
            get => _fieldOfView;
            set => IsDirty |= SetProperty(ref _fieldOfView, value, nameof(FieldOfView));
        }
        [Datafield]
        public double ViewDepth
        {
            get => _viewDepth;
            set => IsDirty |= SetProperty(ref _viewDepth, value, nameof(ViewDepth));
        }
        public MapPoint Position
        {
            // The zone has no position of its own and follows its camera; setting it always
            // throws.
            get =>
                Camera == null
                    ? throw new InvalidOperationException("Camera-object is not initialized.")
                    : Camera.Position;
            set => throw new InvalidOperationException();
        }
        public CameraMapItem Camera => DependsOn as CameraMapItem;


        private void Camera_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only camera position and edit mode changes are passed on, under the camera's
            // property names.
            if (e.PropertyName == nameof(Camera.Position) || e.PropertyName == nameof(Camera.IsEditMode))
            {
                OnPropertyChanged(e.PropertyName);
            }
        }

        [Datafield]
        public Guid DependsOnId { get; protected set; }

        public IMapItem DependsOn
        {
            get => _dependsOn;
            set
            {
                // Close unsubscribes from the previous camera before the new one is attached, so
                // handlers are never left on an old camera.
                if (_dependsOn != value)
                {
                    Close();
                    _dependsOn = value;
                    if (Camera != null)
                    {
                        Camera.PropertyChanged += Camera_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Snaps a double value to two decimals
        /// </summary>
        /// <param name="value">Value to snap</param>
        private double SnapToTwoDecimals (double value)
        {
            return Math.Round(value, 2);
        }


        /// <summary>
        /// Snaps a normalized (degree) input to closest two degree decimals. Input is 0-1 representing degrees 0..360
        /// </summary>
        /// <param name="normalized">input value normalized (degree represented as fractions) 0-1 => 0-360</param>
        private double SnapNormalizedToTwoDegreeDecimals(double normalized)
        {
            // Rounds in degrees, not fractions: 0.123456 → 44.44416° → 44.44° → 0.123444.
            return (SnapToTwoDecimals(normalized * 360.0)) / 360.0;
        }

        private Guid GetDeviceId(ViewZoneDeviceMapItemData viewZoneDeviceMapItemData)
        {
            return viewZoneDeviceMapItemData.DeviceId;
        }

        private Guid GetDeviceId(ViewZoneMapItemData viewZoneMapItemData)
        {
            return viewZoneMapItemData.DependsOnId;
        }

        public override bool Load(object datagram, UIContext context)
        {
            var viewZoneMapItemData = datagram as ViewZoneMapItemData;
            // Accepts either datagram type; anything else fails the cast.
            var deviceId = viewZoneMapItemData != null ? this.GetDeviceId(viewZoneMapItemData) : this.GetDeviceId((ViewZoneDeviceMapItemData)datagram);

            // Values always come from the server camera, not from the datagram.
            var device = Layer.Model.ServerConfiguration.GetCamera(deviceId);
            FieldOfView = GisUtility.ToDenormalizedFieldOfView(device.CoverageFieldOfView);
            ViewDepth = device.CoverageDepth;
            ViewDirection = GisUtility.ToDenormalizedDirection(device.CoverageDirection);
            // To ensure an update when the server has been updated with a new (maybe same) camera id for existing camera
            DependsOnId = device.DeviceId;

            //Because this item is created from cameradevice info and event does not have a real viewzone datagram item, we have an issue to get the right Id for the viewzonemapitem sencer.
            //if we then "undo", recreate the updated viewzone
            var temporaryData = new ViewZoneMapItemData()
            {
                Id = this.Id,
                FieldOfView = this.FieldOfView,
                ViewDepth = this.ViewDepth,
                ViewDirection = this.ViewDirection,
                DependsOnId = this.DependsOnId,
                Name = string.Empty,
                LayerId = Layer.Id
            };
            // The base is loaded from a synthetic datagram that keeps this item's Id, so an undo
            // recreates the same zone with updated values.
            base.Load(temporaryData, context);
            // The setters above marked the item dirty; a fresh load is clean.
            IsDirty = false;
            return true;
        }

        public override object Save(UIContext context)
        {
            var serverCommandService = Layer.Model.ControllerManager.ServerCommandController;
            var camera = Layer.Model.ServerConfiguration.GetCamera(DependsOnId);

            //Normalize and round to get same values and not overwritte itself oweing to float variance.
            var viewDirection = GisUtility.ToNormalizedDirection(ViewDirection);
            // Rounding before sending lets the saved values match the server's and avoids
            // rewriting from float noise.
            viewDirection = SnapNormalizedToTwoDegreeDecimals(viewDirection);

            var fieldOfView = GisUtility.ToNormalizedFieldOfView(FieldOfView);
            fieldOfView = SnapNormalizedToTwoDegreeDecimals(fieldOfView);

            var depth = SnapToTwoDecimals(ViewDepth);

            // Do the updates
            if (!serverCommandService.UpdateCameraCoverage(camera.DeviceId, viewDirection, depth, fieldOfView, true))
            {
                // On rejection, the properties are restored from the camera's stored coverage and
                // listeners are told before the exception leaves.
                ViewDirection = GisUtility.ToDenormalizedDirection(camera.CoverageDirection);
                FieldOfView = GisUtility.ToDenormalizedFieldOfView(camera.CoverageFieldOfView);
                ViewDepth = camera.CoverageDepth;
                FireStateResetEvent();
                throw new DeviceMapItemException("Associated CameraDevice update was rejected by server (ViewZoneMapItem).");
            }

            //We have to tell the updated camera that it should record it own "reset", also to not make same update again in ServerConfiguration
            camera.UpdateViewZoneCoverage(viewDirection, depth, fieldOfView);

            // Build and return the datagram representing this item, eg send it to the server.
            IsDirty = false;
            // The datagram carries the device instead of zone fields; the coverage was already
            // sent through the command above.
            return new ViewZoneDeviceMapItemData()
            {
                DeviceId = camera.DeviceId,
                Device = camera,
                LayerId = Layer.Id
            };
        }

        /// <summary>
        /// A view zone has no edit mode of its own: it follows its camera's (see Camera_PropertyChanged).
        /// </summary>
        public override bool BeginEdit(MapItemEditContext context) => false;

        public override void EndEdit()
        {
        }

        public override void Close()
        {
            if (Camera != null)
            {
                Camera.PropertyChanged -= Camera_PropertyChanged;
            }
            base.Close();
        }

        /// <summary>
        /// The event is initialised with an empty handler, so raising it needs no null check.
        /// </summary>
        protected virtual void FireStateResetEvent()
        {
            StateReset(this, EventArgs.Empty);
        }

    }
}
