/*
 * Reads tuning values for the map component from the application's appSettings and turns each
 * missing or unparsable entry into a built-in default. GetMaxFileSize reads its key again on every
 * call and logs a failure. Every other accessor parses its key once, keeps the result in a
 * nullable static field and returns that cached value for the rest of the process, so later edits
 * to the configuration are not seen. Some accessors also bound the parsed number before caching
 * it.
 */
using System;
using System.Configuration;
using System.Globalization;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    /// <summary>
    /// Retrieve configurable value from AppSettings
    /// </summary>
    public static class AppSettingsCollector
    {
        /// <summary>
        /// Fetch maximum file size from AppSettings configuration file. In case of any errors, default maximum file size will be used.
        /// </summary>
        /// <param name="settingName">Max file size name of AppSettings configuration file</param>
        /// <param name="fallbackValue">Default max file size as backup plan if error happens during loading settings</param>
        public static int GetMaxFileSize(string settingName, int fallbackValue)
        {
            // Set by whichever of the two catch blocks runs, so the log line after them can carry
            // the parser's message.
            string errorMessage;
            try
            {
                // A missing key yields null, and Convert.ToInt32 turns null into 0. Mapping it to
                // an empty string makes Convert throw FormatException instead, so a missing key
                // falls back like bad text rather than returning 0. Parsing uses the invariant
                // culture.
                return Convert.ToInt32(ConfigurationManager.AppSettings[settingName] ?? string.Empty, CultureInfo.InvariantCulture);
            }
            catch (FormatException exception)
            {
                errorMessage = exception.Message;
            }
            catch (OverflowException exception)
            {
                // A number outside the int range, for example "3000000000", lands here and also
                // falls back. Exceptions of other types are not caught and reach the caller.
                errorMessage = exception.Message;
            }

            // Reached only after a caught parse failure, because a successful parse returns from
            // inside the try.
            LogManager.GetLogger("ClientLogger")
                .LogError($"Smart maps: Cannot load {settingName} from configuration file so default limit will be used. {errorMessage}");
            return fallbackValue;
        }

        // Delay-load parameters:
        #region

        static bool DelayLoadOverlayEnableFallbackValue = true;
        /// <summary>
        /// Null means the key has not been read yet. Once set, the field is never cleared.
        /// </summary>
        static bool? DelayLoadOverlayEnableValue;

        static int DelayLoadOverlayExtentMarginFallbackValue = 50;
        static int? DelayLoadOverlayExtentMarginValue;

        static int DelayLoadOverlayMinSizeFallbackValue = 10;
        static int? DelayLoadOverlayMinSizeValue;

        static int DelayLoadBuildingMinSizeFallbackValue = 50;
        static int? DelayLoadBuildingMinSizeValue;

        /// <summary>
        /// bool.TryParse accepts "true" or "false" in any letter case, with surrounding whitespace.
        /// Any other text or a missing key gives the fallback true.
        /// </summary>
        public static bool DelayLoadOverlayEnable()
        {
            if (!DelayLoadOverlayEnableValue.HasValue)
                if (bool.TryParse(ConfigurationManager.AppSettings["SmartMap.DelayLoadOverlayEnable"], out var r))
                    DelayLoadOverlayEnableValue = r;
                else
                    DelayLoadOverlayEnableValue = DelayLoadOverlayEnableFallbackValue;

            return DelayLoadOverlayEnableValue.Value; // Overlay delay-loader is enabled by default.
        }

        public static int DelayLoadOverlayExtentMargin()
        {
            // Parsed values below -99 are raised to -99, so "-150" caches -99, while "200" is kept
            // as it is because there is no upper bound. A missing or non-integer entry gives 50.
            if (!DelayLoadOverlayExtentMarginValue.HasValue)
                if (int.TryParse(
                    ConfigurationManager.AppSettings["SmartMap.DelayLoadOverlayExtentMargin"], NumberStyles.Integer, CultureInfo.InvariantCulture,
                    out var r))
                    DelayLoadOverlayExtentMarginValue = Math.Max(r, -99); // Limit to -99 (percentage) because smaller fails
                else
                    DelayLoadOverlayExtentMarginValue = DelayLoadOverlayExtentMarginFallbackValue;

            return DelayLoadOverlayExtentMarginValue.Value;
        }

        public static int DelayLoadOverlayMinSize()
        {
            // Any parsed integer is kept, including zero or negative ones. Only unparsable or
            // missing text gives 10.
            if (!DelayLoadOverlayMinSizeValue.HasValue)
                if (int.TryParse(
                    ConfigurationManager.AppSettings["SmartMap.DelayLoadOverlayMinSize"], NumberStyles.Integer, CultureInfo.InvariantCulture,
                    out var r))
                    DelayLoadOverlayMinSizeValue = r;
                else
                    DelayLoadOverlayMinSizeValue = DelayLoadOverlayMinSizeFallbackValue;

            return DelayLoadOverlayMinSizeValue.Value;
        }

        public static int DelayLoadBuildingMinSize()
        {
            // Follows the same scheme as the overlay minimum size, with a fallback of 50.
            if (!DelayLoadBuildingMinSizeValue.HasValue)
                if (int.TryParse(
                    ConfigurationManager.AppSettings["SmartMap.DelayLoadBuildingMinSize"], NumberStyles.Integer, CultureInfo.InvariantCulture,
                    out var r))
                    DelayLoadBuildingMinSizeValue = r;
                else
                    DelayLoadBuildingMinSizeValue = DelayLoadBuildingMinSizeFallbackValue;

            return DelayLoadBuildingMinSizeValue.Value;
        }

        #endregion

        // CAD Tile cache parameters:
        #region

        static bool CadTileCacheEnableFallbackValue = true;
        static bool? CadTileCacheEnableValue;

        /// <summary>
        /// Parsed on the first get. A missing or non-boolean entry leaves the cache enabled.
        /// </summary>
        public static bool CadTileCacheEnabled
        {
            get
            {
                if (!CadTileCacheEnableValue.HasValue)
                    if (bool.TryParse(ConfigurationManager.AppSettings["SmartMap.CadTileCacheEnable"], out var r))
                        CadTileCacheEnableValue = r;
                    else
                        CadTileCacheEnableValue = CadTileCacheEnableFallbackValue;

                return CadTileCacheEnableValue.Value; // CAD tile cache is enabled by default.
            }
        }

        #endregion

        // Shape File Rest Cache cache parameters:
        #region

        static bool ShapeFileTileCacheEnableFallbackValue = true;
        static bool? ShapeFileTileCacheEnableValue;

        public static bool ShapeFileTileCacheEnabled
        {
            get
            {
                // Uses the same parse-once scheme, and anything other than a boolean string keeps
                // the shape file tile cache on.
                if (!ShapeFileTileCacheEnableValue.HasValue)
                    if (bool.TryParse(ConfigurationManager.AppSettings["SmartMap.ShapeFileTileCacheEnable"], out var r))
                        ShapeFileTileCacheEnableValue = r;
                    else
                        ShapeFileTileCacheEnableValue = ShapeFileTileCacheEnableFallbackValue;

                return ShapeFileTileCacheEnableValue.Value; // Shape file tile cache is enabled by default.
            }
        }

        #endregion

        // OpenStreetMap parameters:
        #region

        static int _openStreetMapThreadsFallbackValue = 6;
        static int? _openStreetMapThreads;

        public static int OpenStreetMapThreads
        {
            get
            {
                // Unlike the integer settings above, this parse uses the current culture and
                // default number styles. Values of zero or below are raised to 1, so "0" caches 1,
                // and a missing entry gives 6 threads.
                if (!_openStreetMapThreads.HasValue)
                    if (int.TryParse(ConfigurationManager.AppSettings["SmartMap.OpenStreetMapThreads"], out var r))
                        _openStreetMapThreads = Math.Max(r, 1); // At least one thread
                    else
                        _openStreetMapThreads = _openStreetMapThreadsFallbackValue;

                return _openStreetMapThreads.Value;
            }
        }


        static TimeSpan _openStreetMapTimeoutFallbackValue = TimeSpan.FromSeconds(10);
        static TimeSpan? _openStreetMapTimeout;

        public static TimeSpan OpenStreetMapTimeout
        {
            get
            {
                // TimeSpan.TryParse reads "00:00:30" as 30 seconds and a bare "30" as 30 days. A
                // parsed value under one second, for example "00:00:00.5", is not raised to one
                // second but replaced by the 10-second fallback, as is text that does not parse.
                if (!_openStreetMapTimeout.HasValue)
                    if (TimeSpan.TryParse(ConfigurationManager.AppSettings["SmartMap.OpenStreetMapTimeout"], out var r))
                        if (r < TimeSpan.FromSeconds(1))
                            _openStreetMapTimeout = _openStreetMapTimeoutFallbackValue;
                        else
                            _openStreetMapTimeout = r; // At least one second
                    else
                        _openStreetMapTimeout = _openStreetMapTimeoutFallbackValue;

                return _openStreetMapTimeout.Value;
            }
        }

        #endregion

        // Clustering parameters:
        #region

        static double _minimumScaleToClusterFallbackValue = 300;
        static double? _minimumScaleToCluster;

        public static double GetMinimumScaleToCluster()
        {
            // The number styles allow only an optional sign and whitespace. A fractional entry
            // such as "300.5" therefore fails to parse and yields the fallback 300, while "450"
            // caches 450.0.
            if (!_minimumScaleToCluster.HasValue)
                if (double.TryParse(
                    ConfigurationManager.AppSettings["SmartMap.Clustering.MinimumScaleToCluster"], NumberStyles.Integer, CultureInfo.InvariantCulture,
                    out var r))
                    _minimumScaleToCluster = r;
                else
                    _minimumScaleToCluster = _minimumScaleToClusterFallbackValue;

            return _minimumScaleToCluster.Value;
        }

        /// <summary>
        /// The bounds below clamp the configured offset into the range -3 to 3. The fallback of 1
        /// applies only when the entry is missing or is not an integer.
        /// </summary>
        static int _clusteringLevelOffsetFallbackValue = 1;
        static int _clusteringLevelOffsetMax = 3;
        static int _clusteringLevelOffsetMin = -3;
        static int? _clusteringLevelOffset;

        public static int GetClusterLevelOffset()
        {
            if (!_clusteringLevelOffset.HasValue)
                if (int.TryParse(
                    ConfigurationManager.AppSettings["SmartMap.Clustering.ClusterLevelOffset"], NumberStyles.Integer, CultureInfo.InvariantCulture,
                    out var r))
                {
                    // Clamping example: "5" caches 3, "-7" caches -3, and "2" is kept as 2.
                    if (r < _clusteringLevelOffsetMin)
                        _clusteringLevelOffset = _clusteringLevelOffsetMin;
                    else if (r > _clusteringLevelOffsetMax)
                        _clusteringLevelOffset = _clusteringLevelOffsetMax;
                    else
                        _clusteringLevelOffset = r;
                }
                else
                    _clusteringLevelOffset = _clusteringLevelOffsetFallbackValue;

            return _clusteringLevelOffset.Value;
        }

        static bool _showClusteringDebugOverlayFallbackValue = false;
        static bool? _showClusteringDebugOverlay;

        public static bool GetShowClusteringDebugOverlay()
        {
            // The debug overlay stays off unless the entry parses as true.
            if (!_showClusteringDebugOverlay.HasValue)
                if (bool.TryParse(ConfigurationManager.AppSettings["SmartMap.Clustering.ShowDebugOverlay"], out var r))
                    _showClusteringDebugOverlay = r;
                else
                    _showClusteringDebugOverlay = _showClusteringDebugOverlayFallbackValue;

            return _showClusteringDebugOverlay.Value;
        }

        #endregion

        // GC:
        #region

        static bool _forceOptimizedGCCollectionModeFallbackValue = true;
        static bool? _forceOptimizedGCCollectionModeValue;

        public static bool ForceOptimizedGCCollectionMode()
        {
            // Defaults to true when the entry is missing or is not a boolean string.
            if (!_forceOptimizedGCCollectionModeValue.HasValue)
                if (bool.TryParse(ConfigurationManager.AppSettings["SmartMap.ForceOptimizedGCCollectionMode"], out var r))
                    _forceOptimizedGCCollectionModeValue = r;
                else
                    _forceOptimizedGCCollectionModeValue = _forceOptimizedGCCollectionModeFallbackValue;

            return _forceOptimizedGCCollectionModeValue.Value;
        }

        #endregion
    }
}
