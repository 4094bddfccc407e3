using System;

namespace VideoOS.Management.VmoClient
{
	/// <summary>
	/// Represents a single motion detection configuration for a <see cref="VideoOS.Management.VmoClient.CameraDevice"/>
	/// </summary>
	[VideoOS.Management.Common.EntityNameAttribute("MotionDetection")]
	public sealed class MotionDetection : VmoObjectGuidBased, IUpdatable
	{
		/// <summary>
		/// Built on the first read of ExcludeRegions and then reused. Its changes reach the
		/// property collection only through ExcludeRegionsChanged.
		/// </summary>
		private Grid _excludeRegions;

		/// <summary>
		/// The constructor is internal and the type has no Create or Delete. Instances come from
		/// the repository, and only Refresh and Update talk to the server.
		/// </summary>
		internal MotionDetection(string internalId
			, VmoPropertyCollection objectProperties, VmoRelationCollection relations
			, IVmoRepositories repositories,bool isInitialized)
			: base(internalId
			, objectProperties, relations
			, repositories,isInitialized)
		{

		}

        /// <summary>
		/// Gets or sets a value indicating whether motion detection is enabled or not for the camera.
		/// </summary>
		/// <value>
		/// <c>true</c> if motion detection is enabled; otherwise, <c>false</c>.
		/// </value>
        public bool Enabled
        {
            get
            {
                return GetPropertyValue<bool>("Enabled");
            }
            set
            {
                SetPropertyValue<bool>("Enabled", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [motion detection uses manual sensitivity enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [motion detection uses manual sensitivity]; otherwise, <c>false</c>.
        /// </value>
        public bool ManualSensitivityEnabled
        {
            get
            {
                return GetPropertyValue<bool>("ManualSensitivityEnabled");
            }
            set
            {
                SetPropertyValue<bool>("ManualSensitivityEnabled", value);
            }
        }

        /// <summary>
        /// Gets or sets the sensitivity threshold to use when <seealso cref="ManualSensitivityEnabled"/> is true.
        /// </summary>
        /// <value>
        /// The manual sensitivity.
        /// </value>
        public int ManualSensitivity
        {
            get
            {
                // The public name ManualSensitivity maps to the key "MotionPixThreshold". The key
                // string is what is read and written.
                return GetPropertyValue<int>("MotionPixThreshold");
            }
            set
            {
                SetPropertyValue<int>("MotionPixThreshold", value);
            }
        }

        /// <summary>
        /// Gets or sets the threshold.
        /// </summary>
        /// <value>
        /// The threshold.
        /// </value>
        public int Threshold
        {
            get
            {
                // Threshold maps to "MotionPixCountThreshold". Swapping the two key strings would
                // exchange the sensitivity and threshold values.
                return GetPropertyValue<int>("MotionPixCountThreshold");
            }
            set
            {
                SetPropertyValue<int>("MotionPixCountThreshold", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [keyframes only].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [keyframes only]; otherwise, <c>false</c>.
        /// </value>
        public bool KeyframesOnly
        {
            get
            {
                return GetPropertyValue<bool>("KeyframesOnly");
            }
            set
            {
                SetPropertyValue<bool>("KeyframesOnly", value);
            }
        }

        /// <summary>
        /// Gets or sets when to run motion detection on frames during monitors buffer.
        /// </summary>
        /// <value>
        /// The process time.
        /// </value>
        public VideoOS.Management.Common.ProcessTime.ProcessTimeType ProcessTime
        {
            get
            {
                return GetPropertyValue<VideoOS.Management.Common.ProcessTime.ProcessTimeType>("ProcessTime");
            }
            set
            {
                SetPropertyValue<VideoOS.Management.Common.ProcessTime.ProcessTimeType>("ProcessTime", value);
            }
        }

        /// <summary>
        /// Gets or sets the method how to do motion detection.
        /// </summary>
        /// <value>
        /// The method.
        /// </value>
        public VideoOS.Management.Common.DetectionMethod.DetectionMethodType DetectionMethod
        {
            get
            {
                return GetPropertyValue<VideoOS.Management.Common.DetectionMethod.DetectionMethodType>("DetectionMethod");
            }
            set
            {
                SetPropertyValue<VideoOS.Management.Common.DetectionMethod.DetectionMethodType>("DetectionMethod", value);
            }
        }

        /// <summary>
        /// Gets or sets the hardware acceleration mode to use for motion detection.
        /// </summary>
        /// <value>
        /// The hardware acceleration mode.
        /// </value>
        public VideoOS.Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType HardwareAccelerationMode
        {
            get
            {
                return GetPropertyValue<VideoOS.Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType>("HardwareAccelerationMode");
            }
            set
            {
                SetPropertyValue<VideoOS.Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType>("HardwareAccelerationMode", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether motion metadata is generated.
        /// </summary>
        /// <value>
        ///   <c>true</c> if motion metadata is generated; otherwise, <c>false</c>.
        /// </value>
        public bool GenerateMotionMetadata
        {
            get
            {
                return GetPropertyValue<bool>("GenerateMotionMetadata");
            }
            set
            {
                SetPropertyValue<bool>("GenerateMotionMetadata", value);
            }
        }

        /// <summary>
        /// Gets or sets whether or not exclude regions are used during motion detection.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [motion detection excludes regions]; otherwise, <c>false</c>.
        /// </value>
        public bool UseExcludeRegions
        {
            get
            {
                return GetPropertyValue<bool>("UseExcludeRegions");
            }
            set
            {
                SetPropertyValue<bool>("UseExcludeRegions", value);
            }
        }

        /// <summary>
        /// Gets the exclude regions.
        /// </summary>
        /// <value>
        /// The exclude regions.
        /// </value>
        public Grid ExcludeRegions
        {
            get
            {
                // Built once from the current GridSize and region string. Later reads return the
                // same instance, so GridChanged is subscribed only once.
                if (_excludeRegions == null)
                {
                    VideoOS.Management.Common.GridSize.GridSizeType g = GetPropertyValue<VideoOS.Management.Common.GridSize.GridSizeType>("GridSize");
                    string s = GetPropertyValue<string>("MotionDetectionExcludeRegions");
                    _excludeRegions = new Grid(s, g);
                    // Without this handler, edits to the grid would never reach the stored
                    // properties, and Update would send the old regions.
                    _excludeRegions.GridChanged += ExcludeRegionsChanged;
                }
                return _excludeRegions;
            }
        }

        private void ExcludeRegionsChanged(object sender, EventArgs e)
        {
            // Size and region string are written together. The Grid is always built from both, so
            // updating one alone would pair regions with the wrong size.
            SetPropertyValue<VideoOS.Management.Common.GridSize.GridSizeType>("GridSize", _excludeRegions.GridSize);
            SetPropertyValue<string>("MotionDetectionExcludeRegions", _excludeRegions.GetGridAsString());
        }

        /// <summary>
        /// Gets when the object was last modified, set by server when this instance is created.
        /// </summary>
        /// <value>
        /// The date it was last modified in the management server (UTC time).
        /// </value>
        public DateTime LastModified
        {
            get
            {
                return GetPropertyValue<DateTime>("LastModified");
            }
        }

        internal string CameraId
        {
            get { return GetPropertyValue<string>("DeviceId"); }
        }

        /// <summary>
        /// Gets the parent <see cref="VideoOS.Management.VmoClient.CameraDevice"/>.
        /// </summary>
        /// <value>
        /// The parent camera / hardware device.
        /// </value>
        /// <exception cref="VmoException"></exception>
        public CameraDevice CameraDevice
        {
            // Resolved from the stored "DeviceId" on each read, with no CameraDevice cached.
            get { return GetObjectById<CameraDevice>(CameraId); }
        }

        /// <summary>
        /// Refreshes this instance of the <see cref="MotionDetection"/>.<br />
        /// If it has been changed on server, since the instance was created,
        /// any changes to properties on client side will be cleared.
        /// </summary>
        /// <exception cref="VmoException">MotionDetection has not been created on server</exception>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            // Refresh and Update both require a server of v10_1 or later and an object that exists
            // there.
            ThrowIfCheckVersionFail(ServerVersions.v10_1);
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Updates this instance of the <see cref="MotionDetection"/> to the management server.
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v10_1);
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Gets a value indicating whether this instance of the object has the <see cref="P:VideoOS.Management.VmoClient.VmoObject.CustomProperties"/> collection.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is custom properties supported; otherwise, <c>false</c> ..
        /// </value>
        public override bool IsCustomPropertiesSupported
        {
            get
            {
                // Always false for this type, so no custom property collection is offered.
                return false;
            }
        }

        /// <summary>
        /// Called when the PropertyCollection is initialized.
        /// </summary>
        protected override void PropertiesLoaded()
        {
            // The base runs first. The grid is then rebuilt from the values held after loading.
            base.PropertiesLoaded();

            // If ExcludeRegions was never read, there is no grid yet. It will be built from the
            // loaded values on first access.
            if (_excludeRegions != null)
            {
                VideoOS.Management.Common.GridSize.GridSizeType g = GetPropertyValue<VideoOS.Management.Common.GridSize.GridSizeType>("GridSize");
                string s = GetPropertyValue<string>("MotionDetectionExcludeRegions");
                // The grid is re-initialized in place rather than replaced. Any Grid reference a
                // caller holds, and the GridChanged subscription, keep working after a refresh.
                _excludeRegions.Initialize(s, g);
            }
        }
    }
}
