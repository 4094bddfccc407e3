using System;
using System.ComponentModel;
using System.Security;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.GisMapData.MapItems
{
    /// <summary>
    /// Provides class for ViewZone map items.
    /// </summary>
    [Datagram(typeof(ViewZoneMapItemData))]
    public class ViewZoneMapItem : MapItem, IDependentItem
    {
        #region Fields

        private double _viewDirection;
        private double _fieldOfView;
        private double _viewDepth;

        public event EventHandler StateReset;
        #endregion

        #region Constructors

        public ViewZoneMapItem(MapLayer hostLayer, MapItemConstructorActions constructorAction)
            : base(hostLayer, constructorAction)
        {

        }

        /// <summary>
        /// Constructor for creation of new ViewZoneMapItem.
        /// </summary>
        /// <param name="hostLayer">Layer where ViewZone is added.</param>
        /// <param name="dependentCameraId">Camera the ViewZone is to depend on.</param>
        public ViewZoneMapItem(MapLayer hostLayer, Guid dependentCameraId)
            : base(hostLayer, MapItemConstructorActions.CreatedByUser)
        {
            // Defaults for a new zone: the field of view is in radians, so 80 degrees becomes 80 /
            // 180 * pi, about 1.396; the view depth is 100.
            _fieldOfView = 80.0 / 180 * Math.PI;
            _viewDirection = 0;
            _viewDepth = 100;

            DependsOnId = dependentCameraId;
        }

        #endregion

        #region Main Properties
        /// <summary>
        /// Exposes view direction.
        /// </summary>
        [Datafield]
        public double ViewDirection
        {
            get
            {
                return _viewDirection;
            }

            set
            {
                // IsDirty is only ever raised here, never cleared, so a series of edits keeps the
                // item dirty until Load or Save resets it.
                IsDirty |= SetProperty(ref _viewDirection, value);
            }
        }

        /// <summary>
        /// Exposes field of view.
        /// </summary>
        [Datafield]
        public double FieldOfView
        {
            get
            {
                return _fieldOfView;
            }

            set
            {
                IsDirty |= SetProperty(ref _fieldOfView, value);
            }
        }

        /// <summary>
        /// Exposes view depth.
        /// </summary>
        [Datafield]
        public double ViewDepth
        {
            get
            {
                return _viewDepth;
            }

            set
            {
                IsDirty |= SetProperty(ref _viewDepth, value);
            }
        }

        #endregion

        #region Position
        /// <summary>
        /// A viewzone is always positioned over its dependent camera. I.e. the position should not be set by the user.
        /// However it is useful to have a general way of getting hold of the position.
        /// </summary>
        public MapPoint Position
        {
            get
            {
                // The position comes only from the camera, so it fails until DependsOn has been
                // set to a CameraMapItem.
                if (Camera == null)
                    throw new System.InvalidOperationException("Camera-object is not initialized.");

                return Camera.Position;
            }

            set
            {
                // The zone always follows its camera, so any attempt to set its position throws.
                throw new System.InvalidOperationException();
            }
        }
        #endregion
        #region Dependent item implementation
        /// <summary>
        /// Provides camera of ViewZone.
        /// </summary>
        public CameraMapItem Camera
        {
            // This is null when DependsOn is unset or is not a CameraMapItem, and every caller
            // checks for that.
            get { return DependsOn as CameraMapItem; }
        }

        /// <summary>
        /// Event handler triggered when a property in the camera changes.
        /// Fires an OnPropertyChanged event on itself if Position or IsEditMode changes.
        /// </summary>
        /// <param name="sender">MapItem that sends event.</param>
        /// <param name="e">Name of changed property.</param>
        private void Camera_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only position and edit-mode changes are passed on, under the same property name, so
            // the zone redraws with its camera.
            if (e.PropertyName == "Position"
                || e.PropertyName == "IsEditMode")
            {
                OnPropertyChanged(e.PropertyName);
            }
        }

        /// <summary>
        /// Exposes reference to parent.
        /// </summary>
        [Datafield]
        public Guid DependsOnId { get; protected set; }

        private MapItem _dependsOn;

        /// <summary>
        /// Exposes reference to parent.
        /// </summary>
        public MapItem DependsOn
        {
            get
            {
                return _dependsOn;
            }

            set
            {
                // Assigning the same item again does nothing, so the handler is never attached
                // twice.
                if (_dependsOn != value)
                {
                    // Close runs while _dependsOn still holds the old camera, which detaches the
                    // handler from it; running it after the assignment would leave the old camera
                    // holding this item.
                    Close();

                    _dependsOn = value;
                    // A dependency that is not a camera is stored but not listened to.
                    if (Camera != null)
                    {
                        Camera.PropertyChanged += Camera_PropertyChanged;
                    }
                }
            }
        }
        #endregion
        #region Save & Load

        /// <summary>
        /// Load persisted data into the ViewZoneMapItem
        /// </summary>
        public override bool Load(object datagram, UIContext context)
        {
            // The base load runs first, and its return value is ignored.
            base.Load(datagram, context);
            // The datagram is expected to be a ViewZoneMapItemData; any other type makes data null
            // and the next line throws.
            ViewZoneMapItemData data = datagram as ViewZoneMapItemData;
            FieldOfView = data.FieldOfView;
            ViewDepth = data.ViewDepth;
            ViewDirection = data.ViewDirection;
            DependsOnId = data.DependsOnId;
            // The setters above mark the item dirty, so it is cleared here because freshly loaded
            // data is not an unsaved change.
            IsDirty = false;

            return true;
        }

        /// <summary>
        /// Provides a ViewZone Datagram with necessary info to persist to a map. 
        /// </summary>
        /// <returns>A generic ViewZoneMapItemDatagram</returns>
        public override object Save(UIContext context)
        {
            // Relies on the base Save creating a ViewZoneMapItemData, as the Datagram attribute
            // declares.
            ViewZoneMapItemData data = base.Save(context) as ViewZoneMapItemData;
            data.FieldOfView = FieldOfView;
            data.ViewDepth = ViewDepth;
            data.ViewDirection = ViewDirection;
            data.DependsOnId = DependsOnId;
            IsDirty = false;

            return data;
        }
        #endregion Save & Load
        #region Close MapItem

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="ViewZoneMapItem"/> is ready for garbage collection.
        /// </summary>
        public override void Close()
        {
            if (Camera != null)
            {
                // This uses the current DependsOn, so Close must run before _dependsOn changes.
                Camera.PropertyChanged -= Camera_PropertyChanged;
            }
            base.Close();
        }
        #endregion
        /// <summary>
        /// Fires StateReset event.
        /// </summary>
        protected virtual void FireStateResetEvent()
        {
            StateReset?.Invoke(this, EventArgs.Empty);
        }
    }
}
