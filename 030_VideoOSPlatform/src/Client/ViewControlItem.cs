using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Base class for ViewControlItem. ViewControlItems are the passive elements that is hosted in a ViewControl.
    /// </summary>
    public abstract class ViewControlItem
    {
        /// <summary>
        /// Gets the unique identifier for this specific ViewControlItem.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public Guid UniqueIdentifier { get; } = Guid.NewGuid();

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewControlItem"/> class.
        /// </summary>
        /// <param name="indexInViewLayout">The index in view layout.</param>
        protected ViewControlItem(int indexInViewLayout)
        {
            // The index is fixed at construction and is never checked against the layout size.
            // Negative or out-of-range values are stored as given.
            IndexInViewLayout = indexInViewLayout;
        }

        /// <summary>
        /// Gets the view item type id.
        /// </summary>
        /// <value>
        /// The view item type id.
        /// </value>
        public Guid ViewItemTypeId { get; protected set; }

        /// <summary>
        /// Gets the index in view layout.
        /// </summary>
        /// <value>
        /// The index in view layout.
        /// </value>
        public int IndexInViewLayout { get; }

        /// <summary>
        /// Gets or sets the tag used for associating non interpreted data with the ViewControlItem.
        /// </summary>
        /// <value>
        /// The tag.
        /// </value>
        public object Tag { get; set; }
    }

    /// <summary>
    /// Class for holding data for a view item. Can be used in correspondence with ViewControl.
    /// </summary>
    public class DataViewControlItem : ViewControlItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataViewControlItem"/> class.
        /// </summary>
        public DataViewControlItem(int indexInViewLayout, string data) : base(indexInViewLayout)
        {
            // Data is internal, so plug-in code outside this assembly can supply the string but
            // never read it back. The base type id is never set here, so ViewItemTypeId stays
            // Guid.Empty.
            Data = data;
        }

        /// <summary>
        /// The data recieved.
        /// </summary>
        internal string Data { get; }
    }

    /// <summary>
    /// Class for loading data for a view item using a specific GUID. Can be used in correspondence with ViewControl.
    /// </summary>
    public class CustomViewControlItem : ViewControlItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomViewControlItem"/> class.
        /// </summary>
        public CustomViewControlItem(Guid viewItemTypeId, int indexInViewLayout) : base(indexInViewLayout)
        {
            // This is the only item whose type id comes from the caller. A Guid.Empty argument is
            // stored as is, and Properties stays null until someone assigns it.
            ViewItemTypeId = viewItemTypeId;
        }

        /// <summary>
        /// The loaded properties.
        /// </summary>
        public Dictionary<string, string> Properties { get; set; }
    }

    /// <summary>
    /// Class for loading a camera view item. Can be used in correspondence with ViewControl.
    /// </summary>
    public class CameraViewControlItem : ViewControlItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CameraViewControlItem"/> class.
        /// </summary>
        public CameraViewControlItem(int indexInViewLayout, FQID cameraId) : base(indexInViewLayout)
        {
            // The type id comes from a shared built-in constant, so every camera item reports the
            // same ViewItemTypeId however it was created. CameraId may be null because it is not
            // checked.
            ViewItemTypeId = ViewAndLayoutItem.CameraBuiltinId;
            CameraId = cameraId;
        }

        /// <summary>
        /// The camera id that was loaded.
        /// </summary>
        public FQID CameraId { get; }
    }

    /// <summary>
    /// Class for loading a plan/map view item. Can be used in correspondence with ViewControl.
    /// </summary>
    public class MapViewControlItem : ViewControlItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapViewControlItem"/> class.
        /// </summary>
        public MapViewControlItem(int indexInViewLayout, Guid mapId) : base(indexInViewLayout)
        {
            // The map id can only be set here because its setter is private, so an item always
            // points at the map it was created for.
            ViewItemTypeId = ViewAndLayoutItem.MapBuiltinId;
            MapId = mapId;

            // Map items start with AlarmAutoChange off, while GisMapViewControlItem starts with it
            // on. Copying settings between the two types must not assume they share defaults.
            AlarmAutoChange = false;
            IsInitialized = false;
            IsAutoMaximize = true;
            // This is the reload interval in seconds. The property accepts any int, and zero or
            // negative values are not rejected here.
            TimeoutSeconds = 30;
            // Zero selects the small icons in the documented range of 0 to 2. Values outside that
            // range are not clamped.
            IconSize = 0;
            ShowPreview = true;
            ShowStatus = true;
            ShowStatusDetails = true;
        }
        /// <summary>
        /// The plan/map Id.
        /// </summary>
        public Guid MapId { get; private set; }

        /// <summary>
        /// True if the control must change to the next plan/map upon a alarm is shown.
        /// </summary>
        public bool AlarmAutoChange { get; set; }

        /// <summary>
        /// True if the control has initialized the plan/map view.
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the latest alarm shall be automatically maximized to full view of the control.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the latest alarm will automatically go to full view; otherwise, <c>false</c>.
        /// </value>
        public bool IsAutoMaximize { get; set; }

        /// <summary>
        /// The size of timeout between each time a new image is loaded from the server (in seconds).
        /// </summary>
        public int TimeoutSeconds { get; set; }

        /// <summary>
        /// The size of the plan/map icons. 
        /// 0 = Small, 1 = Medium and 2 = Large icons.
        /// </summary>
        public int IconSize { get; set; }

        /// <summary>
        /// True if the control will show image previews in the preview list.
        /// </summary>
        public bool ShowPreview { get; set; }

        /// <summary>
        /// True if the control will show status text in the preview list.
        /// </summary>
        public bool ShowStatus { get; set; }

        /// <summary>
        /// True if the control will show status text details in the preview list.
        /// </summary>
        public bool ShowStatusDetails { get; set; }
    }

    /// <summary>
    /// Class for loading a GisMap view item. Can be used in correspondence with ViewControl.
    /// </summary>
    public class GisMapViewControlItem : ViewControlItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GisMapViewControlItem"/> class.
        /// </summary>
        public GisMapViewControlItem(int indexInViewLayout) : base(indexInViewLayout)
        {
            // This starts as true, the opposite of MapViewControlItem. GIS items have no
            // TimeoutSeconds and no map id, so they identify no particular map.
            AlarmAutoChange = true;
            ViewItemTypeId = ViewAndLayoutItem.GisMapBuiltinId;

            // IsInitialized starts false, and nothing in these classes sets it to true; it is left
            // for the hosting control to set.
            IsInitialized = false;
            IsAutoMaximize = true;
            IconSize = 0;
            ShowPreview = true;
            ShowStatus = true;
            ShowStatusDetails = true;

            IsLocationSelectorVisible = true;
            IsBackButtonVisible = true;
            IsHomeButtonVisible = true;
            // Re-center is the only navigation button that starts hidden. The location selector,
            // back and home buttons all start visible.
            IsReCenterButtonVisible = false;
        }
        /// <summary>
        /// True if the control must change to the next plan/map upon a alarm is shown.
        /// </summary>
        public bool AlarmAutoChange { get; set; }

        /// <summary>
        /// True if the control has initialized the plan/map view.
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the latest alarm shall be automatically showed upon arrival.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the latest alarm will be automatically showed upon arrival; otherwise, <c>false</c>.
        /// </value>
        public bool IsAutoMaximize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the location selector is visible or not
        /// </summary>
        /// <value>
        ///   <c>true</c> if the location selector is visible (done with selector not with home button); <c>false</c> otherwise.
        /// </value>
        public bool IsLocationSelectorVisible { get; set; } 

        /// <summary>
        /// Gets or sets a value indicating whether the back button is visible or not
        /// </summary>
        /// <value>
        ///   <c>true</c> if the back button is visible; <c>false</c> otherwise.
        /// </value>
        public bool IsBackButtonVisible { get; set; } 

        /// <summary>
        /// Gets or sets a value indicating whether the home button is visible or not
        /// </summary>
        /// <value>
        ///   <c>true</c> if the home button is visible; <c>false</c> otherwise.
        /// </value>
        public bool IsHomeButtonVisible { get; set; } 

        /// <summary>
        /// Gets or sets a value indicating whether the re-center button is visible or not
        /// </summary>
        /// <value>
        ///   <c>true</c> if the re-center button is visible; <c>false</c> otherwise.
        /// </value>
        public bool IsReCenterButtonVisible { get; set; } 

        /// <summary>
        /// The size of the plan/map icons. 
        /// </summary>
        public int IconSize { get; set; }

        /// <summary>
        /// True if the control will show image previews in the preview list.
        /// </summary>
        public bool ShowPreview { get; set; }

        /// <summary>
        /// True if the control will show status text in the preview list.
        /// </summary>
        public bool ShowStatus { get; set; }

        /// <summary>
        /// True if the control will show status text details in the preview list.
        /// </summary>
        public bool ShowStatusDetails { get; set; }
    }
}
