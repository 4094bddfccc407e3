using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Privacy protection object that represent persisted privacy protection on a camera that is created for this feature.
    /// </summary>
    [EntityName("DevicePrivacyProtection")]
    public class PrivacyProtection : VmoObjectGuidBased, IUpdatable
    {
        internal PrivacyProtection(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        { }

        /// <summary>
        /// Enable/Disable privacy protection on client live video.
        /// If disabled then access control setting will not have effect in the MeltaLio Smart Client.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return GetPropertyValue<bool>("Enabled");
            }
            set
            {
                SetPropertyValue("Enabled", value);
            }
        }

        /// <summary>
        /// Available for Smart Client 2018.
        /// When grid is updated in this object then we need to call update to set change in management server.
        /// </summary>
        public VideoOS.Management.Common.PrivacyMask Mask
        {
            get
            {
                if (_mask == null)
                {
                    string xmlString = GetPropertyValue<string>("MaskXml");
                    // The mask is parsed lazily on first read and then kept, so later reads return
                    // this same instance.
                    _mask = VideoOS.Management.Common.PrivacyMask.FromXml(xmlString);
                    // Every mask edit is written back into MaskXml, but it reaches the server only
                    // after Update is called.
                    _mask.Changed += MaskChanged;
                }
                return _mask;
            }
        }

        private void MaskChanged(object sender, EventArgs e)
        {
            SetPropertyValue("MaskXml", _mask.ToXml());
        }

        /// <summary>
        /// Last modified.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                return GetPropertyValue<DateTime>("LastModified");
            }
        }

        internal string DeviceId
        {
            get
            {
                return GetPropertyValue<string>("DeviceId");
            }
        }

        /// <summary>
        /// Returns the camera having privacy protection.
        /// </summary>
        public CameraDevice Device
        {
            get
            {
                // The camera is looked up again on every read from DeviceId.
                return GetObjectById<CameraDevice>(DeviceId);
            }
        }

        private VideoOS.Management.Common.PrivacyMask _mask;

        /// <summary>
        /// Refreshes the object. If the object has been deleted by another client it will make the object as deleted.
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            // Refresh and Update need a v12_1 server, while the constructor has no version check.
            ThrowIfCheckVersionFail(ServerVersions.v12_1);
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Updates the object. The updated object will be refreshed at the next call to Update().
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v12_1);
            Repository.UpdateObject(this);
        }

        // Not supported custom properties since we cannot cache or
        // know the state of custom properties when triggered by MaskChanged/Save
        public override bool IsCustomPropertiesSupported
        {
            get
            {
                return false;
            }
        }

        #region Setup of PrivacyMask when loading from server (properties changed)
        /// <summary>
        /// Update the PrivacyMask with new value from server after Update has been performed.
        /// </summary>
        protected override void PropertiesLoaded()
        {
            base.PropertiesLoaded();
            // A mask never read stays null, so the getter parses it fresh on first use.
            if (_mask != null)
            {
                // if mask has been read once then update value silently
                string xmlString = GetPropertyValue<string>("MaskXml");
                // LoadXml reuses the same instance, so callers holding Mask see the server value.
                // Whether Changed is raised here depends on PrivacyMask.
                _mask.LoadXml(xmlString);
            }
        }
        #endregion
    }
}
