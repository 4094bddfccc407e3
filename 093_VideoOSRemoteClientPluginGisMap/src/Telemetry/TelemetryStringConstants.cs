/*
 * Holds string constants for telemetry, grouped in regions and nested static classes: layer-type
 * labels and counts, interaction names, property keys, legacy map migration steps and SmartMap
 * interactions. Because they are const, each value is copied into the code that uses it at compile
 * time, so a changed value takes effect only where that code is rebuilt.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.Telemetry
{
    internal static class TelemetryStringConstants
    {
        #region Data Types

        /// <summary>
        /// The only entry in the Data Types region.
        /// </summary>
        public const string SmartMapInitialized = "Smart Map initialized";

        #endregion

        #region Layer Types

        /// <summary>
        /// The first three values name Bing, Google and OpenStreetMap layers without a count, while
        /// the entries from CadMapLayer onward end in "count".
        /// </summary>
        public const string BingMapLayer            = "Bing map layer";
        public const string GoogleMapLayer          = "Google map layer";
        public const string OpenStreetMapLayer      = "Open Street map layer";
        public const string CadMapLayer             = "Cad layer count";
        public const string ShapeFileMapLayer       = "Shape layer count";
        public const string ImageMapLayer           = "Image layer count";
        public const string BuildingMapLayer        = "Building layer count";
        /// <summary>
        /// Item-layer entries follow, one per item kind, from cameras down to Drarivel items.
        /// </summary>
        public const string CameraItemsMapLayer     = "Camera items count";
        public const string ViewZoneItemsMapLayer   = "View zone items count";
        public const string InputItemsMapLayer      = "Input items count";
        public const string OutputItemsMapLayer     = "Output items count";
        public const string MicrophoneItemsMapLayer = "Microphone items count";
        public const string AccessControlUnitItemsMapLayer = "Access Control Unit items count";
        public const string LinkItemsMapLayer       = "Link items count";
        public const string LegacyLinkItemsMapLayer = "Legacy link items count";
        public const string LocationItemsMapLayer   = "Location items count";
        public const string DrarivelItemsMapLayer        = "Drarivel items count";
        #endregion

        #region Interactions

        /// <summary>
        /// Cancel and save of a map layer transform are kept as separate names.
        /// </summary>
        public const string MapLayerTransformCancelClicked = "MapLayer transform cancel clicked";
        public const string MapLayerTransformSaveClicked = "MapLayer transform save clicked";

        #endregion

        #region Properties

        /// <summary>
        /// Sits in the Properties region, apart from the event-like names above.
        /// </summary>
        public const string LayerType = "LayerType";
        #endregion

        /// <summary>
        /// Names for the legacy map migration flow; most values start with "LegacyMapMigration"
        /// followed by words matching the constant's name.
        /// </summary>
        public static class LegacyMapMigration
        {
            #region Interactions

            /// <summary>
            /// Three completed-state toast names, split by whether devices were absent, added or
            /// not added.
            /// </summary>
            public const string CompletedStateToastNoDevices                    = "LegacyMapMigration Completed state toast no devices";
            public const string CompletedStateToastDidAddDevices                = "LegacyMapMigration Completed state toast did add devices";
            public const string CompletedStateToastDidNotAddDevices             = "LegacyMapMigration Completed state toast did not add devices";
            /// <summary>
            /// The initial warning has four names: started, cancel, continue and help.
            /// </summary>
            public const string InitialWarningStarted                           = "LegacyMapMigration Initial warning started";
            public const string InitialWarningPressedCancel                     = "LegacyMapMigration Initial warning pressed cancel";
            public const string InitialWarningPressedContinue                   = "LegacyMapMigration Initial warning pressed continue";
            public const string InitialWarningHelpClicked                       = "LegacyMapMigration Initial warning help clicked";
            /// <summary>
            /// Each positioning step below has its own help-clicked name next to its choice names.
            /// </summary>
            public const string PositionImportedDeviceOnlyAddOverlayClicked     = "LegacyMapMigration Position imported device only add overlay clicked";
            public const string PositionImportedDeviceImportDevicesClicked      = "LegacyMapMigration Position imported device import devices clicked";
            public const string PositionImportedDeviceHelpClicked               = "LegacyMapMigration Position imported device help clicked";
            public const string PositionMapAlreadyHasDevicesUpdatePositionClicked = "LegacyMapMigration Position map already has devices update position clicked";
            public const string PositionMapAlreadyHasDevicesKeepPositionClicked = "LegacyMapMigration Position map already has devices keep position clicked";
            public const string PositionMapAlreadyHasDevicesHelpClicked         = "LegacyMapMigration Position map already has devices help clicked";
            public const string PositionKeepImageOnlyKeepDevicesClicked         = "LegacyMapMigration Position keep image only keep devices clicked";
            public const string PositionKeepImageKeepImageAndDevicesClicked     = "LegacyMapMigration Position keep image keep image and devices clicked";
            public const string PositionKeepImageHelpClicked                    = "LegacyMapMigration Position keep image help clicked";
            /// <summary>
            /// These last five values carry no "LegacyMapMigration" prefix, unlike the entries
            /// above them in this class.
            /// </summary>
            public const string DevicesAlreadyOnMap                             = "Devices already on map";
            public const string Devices                                         = "Devices";
            public const string DevicesSuccessfullyImported                     = "Devices successfully imported";
            public const string DrarivelDevicesSuccessfullyImported                  = "Drarivel devices successfully imported";
            public const string MapPreviouslyImported                           = "Map previously imported";
            #endregion
        }

        /// <summary>
        /// Names for SmartMap interactions: interaction state changes, layer visibility and
        /// navigation.
        /// </summary>
        public static class SmartMapInteraction
        {
            #region Hot Keys

            /// <summary>
            /// The region below holds the FromState and ToState names.
            /// </summary>
            public const string ActiveInteractionStatePropertyChanged = "Active interaction state property changed";

            #endregion

            #region Hot Keys Properties

            public const string FromState = "From state";
            public const string ToState = "To state";

            #endregion

            #region Layer Visibility
            public const string LayerVisibilityChanged = "Layer visibility changed";
            /// <summary>
            /// Stored in the same region as LayerVisibilityChanged rather than in a separate
            /// properties region.
            /// </summary>
            public const string OptionType = "Option type";

            #endregion

            #region Navigation

            /// <summary>
            /// Nested one level deeper, so uses read
            /// TelemetryStringConstants.SmartMapInteraction.Navigation followed by the constant
            /// name.
            /// </summary>
            public static class Navigation
            {
                /// <summary>
                /// Marker clicks for links and locations, then new location selection and the back
                /// and home buttons.
                /// </summary>
                public const string LinkMarkerClicked       = "Link marker clicked";
                public const string LocationMarkerClicked   = "Location marker clicked";
                public const string NewLocationSelected     = "New location selected";
                public const string BackButtonClicked       = "Back button clicked";
                public const string HomeButtonClicked       = "Home button clicked";
            }

            #endregion

        }
    } 
}
