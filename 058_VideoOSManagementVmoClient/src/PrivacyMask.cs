using System;
using VideoOS.Management.Common;
using static VideoOS.Management.Common.GridSize;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a Privacy Mask configuration object.
    /// </summary>
    [EntityName("DevicePrivacyMask")]
    public class PrivacyMask : VmoObjectGuidBased, IUpdatable
    {
        /// <summary>
        /// Wraps an object already known to the repository; the values and relations passed in
        /// become this mask's state as given.
        /// </summary>
        internal PrivacyMask(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }
        
        /// <summary>
        /// Create new object 
        /// </summary>
        internal PrivacyMask(IVmoRepositories repositories, Guid cameraDeviceId) : this(String.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            // Marks the mask as new with an empty internal id; the camera link is stored as a
            // string, as the server expects.
            SetPropertyValue("CameraDeviceId", cameraDeviceId.ToString());
        }
        
        /// <summary>
        /// Enabled status of the mask
        /// </summary>
        public bool Enabled
        {
            get { return GetPropertyValue<bool>("Enabled"); }
            set { SetPropertyValue("Enabled", value); }
        }
        
        /// <summary>
        /// Built lazily from the "GridSize" and "Mask" properties and kept in step with them
        /// through MaskChanged.
        /// </summary>
        private Grid _mask;
        
        /// <summary>
        /// Grid for Privacy Mask
        /// </summary>
        public Grid Mask
        {
            get
            {
                // The grid is built and subscribed only once, so the MaskChanged handler is never
                // attached twice.
                if (_mask == null)
                {
                    GridSizeType gridSize = GetPropertyValue<GridSizeType>("GridSize");
                    string gridString = GetPropertyValue<string>("Mask");
                    _mask = new Grid(gridString, gridSize);
                    _mask.GridChanged += MaskChanged;
                }
                return _mask;
            }
        }
        
        /// <summary>
        /// Every grid edit is written back to both properties, so Update sends the current grid
        /// without any extra step.
        /// </summary>
        private void MaskChanged(object sender, EventArgs e)
        {
            // Size is set before the mask string so the two properties stay consistent when read
            // back together.
            SetPropertyValue("GridSize", _mask.GridSize);
            SetPropertyValue("Mask", _mask.GetGridAsString());
        }

        /// <summary>
        /// Last time the mask was modified
        /// </summary>
        public DateTime LastModified
        {
            get { return GetPropertyValue<DateTime>("LastModified"); }
        }
        

        /// <summary>
        /// Return the DeviceId relation. 
        /// </summary>
        internal string DeviceId
        {
            get { return GetPropertyValue<string>("DeviceId"); }
        }

        /// <summary>
        /// Return the Device relation
        /// </summary>
        public CameraDevice Device
        {
            get { return GetObjectById<CameraDevice>(DeviceId); }
        }

        /// <summary>
        /// Refresh the privacy mask from the server
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
            
            // After the refresh the properties hold the server values, so the cached grid must be
            // rebuilt from them.
            GridSizeType gridSize = GetPropertyValue<GridSizeType>("GridSize");
            string gridString = GetPropertyValue<string>("Mask");
            if (_mask == null)
            {
                _mask = new Grid(gridString, gridSize);
                _mask.GridChanged += MaskChanged;
            }
            else
            {
                // The existing Grid instance is reused so callers holding a reference see the
                // refreshed cells and keep the subscription.
                Mask.Initialize(gridString, gridSize);
            }
        }
        

        #region IUpdatable implementation
        
        /// <summary>
        /// If changes are made to the properties then Update must be called to persist the changes on the server
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            // Updating requires the server to pass the v10_1 version check; an older server fails
            // here before anything is sent.
            ThrowIfCheckVersionFail(ServerVersions.v10_1);
            Repository.UpdateObject(this);

            // Reloads the grid from the properties after saving, so it matches what the update
            // left in them.
            GridSizeType gridSize = GetPropertyValue<GridSizeType>("GridSize");
            string gridString = GetPropertyValue<string>("Mask");
            if (_mask == null)
            {
                _mask = new Grid(gridString, gridSize);
                _mask.GridChanged += MaskChanged;
            }
            else
            {
                Mask.Initialize(gridString, gridSize);
            }
        }
        #endregion   

        /// <summary>
        /// Custom properties are not supported for PrivacyMask
        /// </summary>
        public override bool IsCustomPropertiesSupported
        {
            // Always false; custom properties cannot be used on this type.
            get { return false; }
        }
    }
}
