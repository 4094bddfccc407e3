using System;

namespace VideoOS.GisMapSharedData.Constants
{
    /// <summary>
    /// Seed ids for the predefined layers. These are seed ids, not necessarly the actual ids we are using in the last version
    /// </summary>
    public static class PredefinedLayerSeedIds
    {
        #region Private members
        /// <summary>
        /// Each seed differs only in the second group; the 7500 value sits between the 7000 and
        /// 8000 seeds. Changing any value breaks matching with data already seeded under it.
        /// </summary>
        private static Guid _cameraLayerSeedId = new Guid("00000000-1000-0000-0000-000000000000");
        /// <summary>
        /// The fields are static but not readonly, so any code inside this class could still
        /// reassign them; the public getters are read-only.
        /// </summary>
        private static Guid _viewZoneLayerSeedId = new Guid("00000000-2000-0000-0000-000000000000");
        private static Guid _linkLayerSeedId = new Guid("00000000-3000-0000-0000-000000000000");
        private static Guid _legacyLinkLayerSeedId = new Guid("00000000-4000-0000-0000-000000000000");
        private static Guid _locationLayerSeedId = new Guid("00000000-5000-0000-0000-000000000000");
        private static Guid _buildingLayerSeedId = new Guid("00000000-6000-0000-0000-000000000000");
        private static Guid _inputLayerSeedId = new Guid("00000000-7000-0000-0000-000000000000");
        private static Guid _outputLayerSeedId = new Guid("00000000-7500-0000-0000-000000000000");
        private static Guid _microphoneLayerSeedId = new Guid("00000000-8000-0000-0000-000000000000");
        private static Guid _accessControlUnitLayerSeedId = new Guid("00000000-9000-0000-0000-000000000000");
        /// <summary>
        /// The background map seeds use a 1100–1400 range in the same group. These values do not
        /// collide with the 1000 camera seed or the other seeds.
        /// </summary>
        private static Guid _calbeviaWorldMapLayerSeedId = new Guid("00000000-1100-0000-0000-000000000000");
        private static Guid _openStreetMapLayerSeedId = new Guid("00000000-1200-0000-0000-000000000000");
        private static Guid _googleMapsLayerSeedId = new Guid("00000000-1300-0000-0000-000000000000");
        private static Guid _bingMapsLayerSeedId = new Guid("00000000-1400-0000-0000-000000000000");

        #endregion

        #region Public members
        /// <summary>
        /// Seed id for the Camera Layer.
        /// </summary>
        public static Guid CameraLayerSeedId { get { return _cameraLayerSeedId; } }

        /// <summary>
        /// Seed id for the ViewZone Layer.
        /// </summary>
        public static Guid ViewZoneLayerSeedId { get { return _viewZoneLayerSeedId; } }

        /// <summary>
        /// Seed id for the Link Layer.
        /// </summary>
        public static Guid LinkLayerSeedId { get { return _linkLayerSeedId; } }

        ///<summary>
        /// Seed id for the Legacy Link Layer.
        /// </summary>
        public static Guid LegacyLinkLayerSeedId { get { return _legacyLinkLayerSeedId; } }

        ///<summary>
        /// Seed id for the Location Layer.
        /// </summary>
        public static Guid LocationLayerSeedId { get { return _locationLayerSeedId; } }

        ///<summary>
        /// Seed id for the Building Layer.
        /// </summary>
        public static Guid BuildingLayerSeedId { get { return _buildingLayerSeedId; } }

        ///<summary>
        /// Seed id for the Input Layer.
        /// </summary>
        public static Guid InputLayerSeedId { get { return _inputLayerSeedId; } }

        ///<summary>
        /// Seed id for the Output Layer.
        /// </summary>
        public static Guid OutputLayerSeedId { get { return _outputLayerSeedId; } }

        ///<summary>
        /// Seed id for the microphone Layer.
        /// </summary>
        public static Guid MicrophoneLayerSeedId { get { return _microphoneLayerSeedId; } }
        
        ///<summary>
        /// Seed id for the ACS Layer.
        /// </summary>
        public static Guid AccessControlUnitLayerSeedId { get { return _accessControlUnitLayerSeedId; } }

        /// <summary>
        /// Seed id for the built-in World Map Layer.
        /// </summary>
        public static Guid CalbeviaWorldMapLayerSeedId { get { return _calbeviaWorldMapLayerSeedId; } }

        /// <summary>
        /// Seed id for the Open Street Map Layer.
        /// </summary>
        public static Guid OpenStreetMapLayerSeedId { get { return _openStreetMapLayerSeedId; } }

        /// <summary>
        /// Seed id for the Google Maps Layer.
        /// </summary>
        public static Guid GoogleMapsLayerSeedId { get { return _googleMapsLayerSeedId; } }

        /// <summary>
        /// Seed id for the Bing Maps Layer.
        /// </summary>
        public static Guid BingMapsLayerSeedId { get { return _bingMapsLayerSeedId; } }
        #endregion
    }
}
