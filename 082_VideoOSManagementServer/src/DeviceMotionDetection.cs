/*
 * Reads and writes per-camera motion detection settings, translating between the stored contract
 * and a flat object of typed properties. The stored contract holds an XML settings blob, an
 * enabled flag and a last-modified stamp. Reads fetch the contract through a device component,
 * check GENERIC_READ on the camera and decode the XML with PopulateMotionDetectionSettings. Writes
 * validate, re-read the stored contract, overlay only the supplied values with
 * MergeMotionDetectionSettings, and save with the LastModified they read. A
 * DeviceNotRecentVersionException restarts that read-merge-save cycle up to five more times, and
 * after a successful write the server is notified, the transaction is logged and the settings are
 * read again for the result.
 */
using GeminiApplicationCore;
using System;
using System.Collections.Generic;
using System.Text;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using static VideoOS.Management.Common.GridSize;
using static VideoOS.Management.Common.ProcessTime;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Flat view of one camera's motion detection settings; Id is the camera id, and most values
    /// come from the decoded settings XML rather than from separate stored columns.
    /// </summary>
    internal class DeviceMotionDetection
    {
        // <summary>
        // Id
        // </summary>
        internal string Id { get; set; }
        /// <summary>
        /// Copied from the contract's own enabled column, not from the XML settings.
        /// </summary>
        internal bool MotionDetectionEnabled { get; set; }
        internal bool ManualSensitivityEnabled { get; set; }
        internal int MotionPixThreshold { get; set; }
        internal int MotionPixCountThreshold { get; set; }
        internal bool KeyFramesOnly { get; set; }
        /// <summary>
        /// Mapped from the XML's TimeThresholdMs value.
        /// </summary>
        internal ProcessTimeType ProcessTime { get; set; }
        /// <summary>
        /// Mapped from the XML's PixelStep value.
        /// </summary>
        internal DetectionMethod.DetectionMethodType DetectionMethod { get; set; }
        internal bool GenerateMotionMetadata { get; set; }
        internal bool UseExcludeRegions { get; set; }
        /// <summary>
        /// Derived from the exclude grid's RegionsXAxis width; the grid is treated as square.
        /// </summary>
        internal GridSizeType GridSize { get; set; }
        /// <summary>
        /// One '0' or '1' character per grid cell, '1' meaning the cell is excluded; its length is
        /// the grid width squared.
        /// </summary>
        internal string MotionDetectionExcludeRegions { get; set; }
        /// <summary>
        /// Stored version stamp; UpdateMotionDetectionInternal sends the value it read back with
        /// the save.
        /// </summary>
        internal DateTime LastModified { get; set; }
        internal string HardwareId { get; set; }
        internal string RecordingServerId { get; set; }
        internal HardwareAccelerationMode.HardwareAccelerationModeType HardwareAccelerationMode { get; set; }

        /// <summary>
        /// Returns null both when the caller lacks GENERIC_READ on the camera and when the device
        /// component returns no settings, so a caller cannot tell the two apart from the result.
        /// </summary>
        public static DeviceMotionDetection QueryMotionDetectionById(IGeminiRequestContext requestContext, string deviceId)
        {
            // The id is passed by reference, so any change the check makes to it carries into the
            // permission check and the read below.
            Validation.CheckObjectId(ref deviceId, "deviceId", false);

            if (!requestContext.GetSecurityManagerService().HasObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.Camera,
                "GENERIC_READ",
                deviceId))
            {
                return null;
            }

            DeviceMotionDetection motionDetectionObj = null;
            DeviceMotionDetectionDataContract deviceMotionDetectionDataContract = null;

            // The component is disposed as soon as the read is done, before the XML is decoded.
            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                deviceMotionDetectionDataContract = deviceComponent.QueryDeviceMotionDetection(deviceId);
            }

            if (deviceMotionDetectionDataContract != null)
            {
                motionDetectionObj = PopulateMotionDetectionSettings(deviceMotionDetectionDataContract);
            }

            return motionDetectionObj;
        }

        /// <summary>
        /// Queries the motion detection for the devices with the id's provided.
        /// If the caller does not have full access to all devices, only the devices the caller
        /// have access to will be returned.
        /// If no devices the user have access to are found, an empty list is returned.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="deviceIds">The device id's.</param>
        /// <returns>A list of motion settings, with the devices the user have permission to.</returns>
        public static DeviceMotionDetection[] QueryMotionDetectionsByIds(IGeminiRequestContext requestContext, string[] deviceIds)
        {
            Validation.CheckObjectIdArray(deviceIds, "deviceIds", false, false);

            DeviceMotionDetectionDataContract[] deviceMotionDetectionDataContracts = null;
            List<DeviceMotionDetection> motionDetectionList;

            // Unlike the single query, permission is not checked per id up front: all settings are
            // read first and FilterMotionDetectionsBySecurity drops the ones the caller may not
            // read.
            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                deviceMotionDetectionDataContracts = deviceComponent.QueryDeviceMotionDetections(deviceIds);
            }

            motionDetectionList = new List<DeviceMotionDetection>();

            // Null entries from the component are skipped, so the result can hold fewer items than
            // there were ids.
            foreach (DeviceMotionDetectionDataContract deviceMotionDetectionDataContract in deviceMotionDetectionDataContracts)
            {
                if (deviceMotionDetectionDataContract != null)
                {
                    DeviceMotionDetection deviceMotionDetection = PopulateMotionDetectionSettings(deviceMotionDetectionDataContract);

                    motionDetectionList.Add(deviceMotionDetection);
                }
            }

            // Filtering uses each object's Id from the contract, so an entry survives only if the
            // caller has GENERIC_READ on that camera.
            return FilterMotionDetectionsBySecurity(requestContext, motionDetectionList.ToArray());
        }

        /// <summary>
        /// Keeps input order; returns an empty array for null input, and also when no item passes.
        /// </summary>
        private static DeviceMotionDetection[] FilterMotionDetectionsBySecurity(IGeminiRequestContext requestContext, DeviceMotionDetection[] motionDetections)
        {
            if (motionDetections == null)
            {
                return new DeviceMotionDetection[0];
            }

            List<DeviceMotionDetection> motionDetectionList = new List<DeviceMotionDetection>();

            foreach (var motionDetection in motionDetections)
            {
                // The security service is fetched again for each item.
                if (requestContext.GetSecurityManagerService().HasObjectPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.Camera,
                    "GENERIC_READ",
                    motionDetection.Id))
                {
                    motionDetectionList.Add(motionDetection);
                }
            }

            return motionDetectionList.ToArray();
        }

        /// <param name="hardwareAccelerationMode">Set hardware acceleration for motion detection</param>
        /// <param name="generateMotionMetadata">Generate motion metadata</param>
        /// <param name="useExcludeRegions">Use exclude regions</param>
        /// <param name="gridSize">Grid size</param>
        /// <param name="motionDetectionExcludeRegions">Motion detection region</param>
        public static DeviceMotionDetection UpdateMotionDetection(IGeminiRequestContext requestContext,
          string deviceId,
          bool? motionDetectionEnabled,
          bool? manualSensitivityEnabled,
          int? motionPixTreeshold,
          int? motionPixCountTreeshold,
          bool? keyFramesOnly,
          ProcessTimeType? processTime,
          DetectionMethod.DetectionMethodType? detectionMethod,
          HardwareAccelerationMode.HardwareAccelerationModeType? hardwareAccelerationMode,
          bool? generateMotionMetadata,
          bool? useExcludeRegions,
          GridSizeType? gridSize,
          string motionDetectionExcludeRegions)
        {
            // A null argument leaves that setting unchanged; the 5 allows up to five retries after
            // the first attempt if the stored settings changed in between, so at most six saves
            // are tried.
            Guid transactionId = UpdateMotionDetectionInternal(requestContext,
            deviceId,
            motionDetectionEnabled,
            manualSensitivityEnabled,
            motionPixTreeshold,
            motionPixCountTreeshold,
            keyFramesOnly,
            processTime,
            detectionMethod,
            hardwareAccelerationMode,
            generateMotionMetadata,
            useExcludeRegions,
            gridSize,
            motionDetectionExcludeRegions,
            5);

            // Notification and logging happen only after the save succeeded; an exception from the
            // internal update skips both.
            Integration.TryNotifyServerAsync();

            using (var securityLogManager = new VmoLogManager(requestContext))
            {
                // The session entry is tied to the transaction id that the successful attempt
                // used.
                securityLogManager.LogSession(transactionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // The result is a fresh read, so it reflects the merged stored values; it is null if
            // the caller lacks GENERIC_READ, even though the write went through.
            return QueryMotionDetectionById(requestContext, deviceId);
        }

        /// <summary>
        /// Each attempt validates (including the GENERIC_WRITE check), reads the current contract,
        /// merges the supplied values into it and saves it under a new transaction id. On
        /// DeviceNotRecentVersionException it recurses with numberOfRetries minus one, so 5 allows
        /// six attempts before the exception is rethrown. Returns the transaction id of the attempt
        /// that saved.
        /// </summary>
        internal static Guid UpdateMotionDetectionInternal(IGeminiRequestContext requestContext,
            string deviceId,
            bool? motionDetectionEnabled,
            bool? manualSensitivityEnabled,
            int? motionPixTreeshold,
            int? motionPixCountTreeshold,
            bool? keyFramesOnly,
            ProcessTimeType? processTime,
            DetectionMethod.DetectionMethodType? detectionMethod,
            HardwareAccelerationMode.HardwareAccelerationModeType? hardwareAccelerationMode,
            bool? generateMotionMetadata,
            bool? useExcludeRegions,
            GridSizeType? gridSize,
            string motionDetectionExcludeRegions,

            int numberOfRetries)
        {
            // Arguments match by position: the pixel threshold lands in the parameter checked
            // against 0 to 300, and the pixel count threshold in the one checked against 0 to
            // 10000.
            UpdateMotionDetectionValidation(
                requestContext,
                deviceId,
                motionPixTreeshold,
                motionPixCountTreeshold,
                processTime,
                detectionMethod,
                hardwareAccelerationMode,
                gridSize,
                motionDetectionExcludeRegions);

            DeviceMotionDetectionDataContract deviceMotionDetectionDataContract = null;
            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                deviceMotionDetectionDataContract = deviceComponent.QueryDeviceMotionDetection(deviceId);
            }

            // A missing device ends the update with DeviceNotFoundException; it is thrown outside
            // the try, so it is not retried.
            if (deviceMotionDetectionDataContract == null)
            {
                throw new DeviceNotFoundException();
            }

            // Merging mutates the contract in place, rewriting its MotionDetectionXml and, when
            // enabled is supplied, its MotionDetectionEnabled; these are the values saved below.
            MergeMotionDetectionSettings(deviceMotionDetectionDataContract,
                motionDetectionEnabled,
                manualSensitivityEnabled,
                motionPixTreeshold,
                motionPixCountTreeshold,
                keyFramesOnly,
                processTime,
                detectionMethod,
                hardwareAccelerationMode,
                generateMotionMetadata,
                useExcludeRegions,
                gridSize,
                motionDetectionExcludeRegions);

            // A new id for each attempt; a retried attempt generates its own.
            Guid transactionId = Guid.NewGuid();

            try
            {
                using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
                {
                    // The LastModified sent is the one just read; the catch below treats
                    // DeviceNotRecentVersionException as a stale read and starts over with a fresh
                    // one.
                    deviceComponent.UpdateDeviceMotionDetection(deviceId, deviceMotionDetectionDataContract.LastModified, deviceMotionDetectionDataContract.MotionDetectionXml, deviceMotionDetectionDataContract.MotionDetectionEnabled, transactionId);
                }
            }
            catch (DeviceNotRecentVersionException)
            {
                if (numberOfRetries > 0)
                {
                    // The retry re-reads and re-merges from scratch, so values changed elsewhere
                    // in between are kept unless this request supplies them too.
                    return UpdateMotionDetectionInternal(requestContext,
                        deviceId,
                        motionDetectionEnabled,
                        manualSensitivityEnabled,
                        motionPixTreeshold,
                        motionPixCountTreeshold,
                        keyFramesOnly,
                        processTime,
                        detectionMethod,
                        hardwareAccelerationMode,
                        generateMotionMetadata,
                        useExcludeRegions,
                        gridSize,
                        motionDetectionExcludeRegions,
                        numberOfRetries - 1);
                }
                else
                {
                    // Once retries run out, the caught exception propagates unchanged.
                    throw;
                }
            }

            return transactionId;
        }

        /// <summary>
        /// Builds the flat object from a contract: id, enabled flag, stamp and owner ids are copied
        /// directly, and everything else is decoded from MotionDetectionXml.
        /// </summary>
        internal static DeviceMotionDetection PopulateMotionDetectionSettings(DeviceMotionDetectionDataContract deviceMotionDetectionDataContract)
        {
            DeviceMotionDetection motionDetectionObj = new DeviceMotionDetection();

            motionDetectionObj.Id = deviceMotionDetectionDataContract.Id;
            motionDetectionObj.MotionDetectionEnabled = deviceMotionDetectionDataContract.MotionDetectionEnabled;
            motionDetectionObj.LastModified = deviceMotionDetectionDataContract.LastModified;

            motionDetectionObj.HardwareId = deviceMotionDetectionDataContract.HardwareId;
            motionDetectionObj.RecordingServerId = deviceMotionDetectionDataContract.RecordingServerId;

            MotionDetectionSettings motionDetectionSettings = new MotionDetectionSettings();
            motionDetectionSettings.Xml2Config(deviceMotionDetectionDataContract.MotionDetectionXml);

            motionDetectionObj.ManualSensitivityEnabled = motionDetectionSettings.ManualSensitivity;
            motionDetectionObj.MotionPixThreshold = motionDetectionSettings.MotionPixThreshold;
            motionDetectionObj.MotionPixCountThreshold = motionDetectionSettings.MotionPixCountThreshold;
            motionDetectionObj.KeyFramesOnly = motionDetectionSettings.KeyframesOnly;
            motionDetectionObj.ProcessTime = ConvertInt32ToProcessTime(motionDetectionSettings.TimeThresholdMs);
            motionDetectionObj.DetectionMethod = Common.DetectionMethod.ConvertInt32ToDetectionMethod(motionDetectionSettings.PixelStep);
            motionDetectionObj.GenerateMotionMetadata = motionDetectionSettings.GenerateSearchData;
            motionDetectionObj.UseExcludeRegions = motionDetectionSettings.UseRegions;

            // The stored acceleration setting is turned into an Int32 and mapped back to the mode
            // enum.
            motionDetectionObj.HardwareAccelerationMode = Common.HardwareAccelerationMode.ConvertFromInt32(Convert.ToInt32(motionDetectionSettings.HardwareAcceleration));

            // Only the X-axis count is read; the grid is treated as square, so the string below
            // gets width times width cells.
            motionDetectionObj.GridSize = ConvertInt32ToGridSize(motionDetectionSettings.MotionExcludedRegions.RegionsXAxis);
            var gridSize = ConvertGridSizeToInt32(motionDetectionObj.GridSize);
            // Start with every cell marked '0'. Example: if the grid size converts to 8, this is a
            // string of 64 zeros.
            motionDetectionObj.MotionDetectionExcludeRegions = new string('0', gridSize * gridSize);

            try
            {
                // When HasFilledCell is false the all-zero string is kept.
                if (motionDetectionSettings.MotionExcludedRegions.HasFilledCell)
                {
                    var byteArray = motionDetectionSettings.MotionExcludedRegions.GetRegionsAsByteArray();
                    var regionsStr = new StringBuilder(motionDetectionObj.MotionDetectionExcludeRegions);
                    // Byte i of the region array sets character i, so the string follows the
                    // array's cell order; only a byte equal to 1 becomes '1'.
                    for (var i = 0; i < byteArray.Length; i++)
                    {
                        if (byteArray[i] == 1)
                        {
                            regionsStr[i] = '1';
                        }
                    }

                    motionDetectionObj.MotionDetectionExcludeRegions = regionsStr.ToString();
                }
            }
            catch (InvalidOperationException)
            {
                // If reading the regions throws InvalidOperationException, all cells are reported
                // as '0'; this fallback sizes the string from RegionsXAxis squared directly rather
                // than from the converted GridSize.
                motionDetectionObj.MotionDetectionExcludeRegions = new string('0', motionDetectionSettings.MotionExcludedRegions.RegionsXAxis * motionDetectionSettings.MotionExcludedRegions.RegionsXAxis);
            }

            return motionDetectionObj;
        }

        /// <summary>
        /// Overlays each non-null argument onto the settings decoded from
        /// original.MotionDetectionXml and writes the re-encoded XML back into original; null
        /// arguments keep what was stored.
        /// </summary>
        internal static void MergeMotionDetectionSettings(DeviceMotionDetectionDataContract original,
            bool? motionDetectionEnabled,
            bool? manualSensitivityEnabled,
            int? motionPixTreeshold,
            int? motionPixCountTreeshold,
            bool? keyFramesOnly,
            ProcessTimeType? processTime,
            DetectionMethod.DetectionMethodType? detectionMethod,
            HardwareAccelerationMode.HardwareAccelerationModeType? hardwareAccelerationMode,
            bool? generateMotionMetadata,
            bool? useExcludeRegions,
            GridSizeType? gridSize,
            string motionDetectionExcludeRegions)
        {
            MotionDetectionSettings motionDetectionSettings = new MotionDetectionSettings();

            motionDetectionSettings.Xml2Config(original.MotionDetectionXml);

            if (motionDetectionEnabled.HasValue)
            {
                motionDetectionSettings.Enabled = motionDetectionEnabled.Value;
                // The enabled flag lives in two places, the XML and the contract column; both are
                // set so the save sends matching values.
                original.MotionDetectionEnabled = motionDetectionEnabled.Value;
            }

            if (manualSensitivityEnabled.HasValue)
            {
                motionDetectionSettings.ManualSensitivity = manualSensitivityEnabled.Value;
            }

            if (motionPixTreeshold.HasValue)
            {
                motionDetectionSettings.MotionPixThreshold = motionPixTreeshold.Value;
            }

            if (motionPixCountTreeshold.HasValue)
            {
                motionDetectionSettings.MotionPixCountThreshold = motionPixCountTreeshold.Value;
            }

            if (keyFramesOnly.HasValue)
            {
                motionDetectionSettings.KeyframesOnly = keyFramesOnly.Value;
            }

            if (processTime.HasValue)
            {
                // ProcessTime is stored as a millisecond threshold, and DetectionMethod below as a
                // pixel step.
                motionDetectionSettings.TimeThresholdMs = ConvertProcessTimeToInt32(processTime.Value);
            }

            if (detectionMethod.HasValue)
            {
                motionDetectionSettings.PixelStep = Common.DetectionMethod.ConvertDetectionMethodToIn32(detectionMethod.Value);
            }

            if (hardwareAccelerationMode.HasValue)
            {
                motionDetectionSettings.HardwareAcceleration = hardwareAccelerationMode.Value;
            }

            if (generateMotionMetadata.HasValue)
            {
                motionDetectionSettings.GenerateSearchData = generateMotionMetadata.Value;
            }

            // Grid size is applied before the exclude regions so their length check and x/y
            // mapping use the new width. SetGridSize gets the current width and two callbacks, one
            // calling IncreaseNumberOfRegions and one calling InitializeGridArea; which runs is
            // decided inside SetGridSize.
            if (gridSize.HasValue)
            {
                Common.GridSize.SetGridSize(gridSize.Value, motionDetectionSettings.MotionExcludedRegions.RegionsXAxis,
                    newGridX => motionDetectionSettings.MotionExcludedRegions.IncreaseNumberOfRegions(newGridX),
                    (newGridX, newGridY) => motionDetectionSettings.MotionExcludedRegions.InitializeGridArea(newGridX, newGridY));
            }

            if (useExcludeRegions.HasValue)
            {
                motionDetectionSettings.UseRegions = useExcludeRegions.Value;
            }

            if (motionDetectionExcludeRegions != null)
            {
                var byteArray = motionDetectionSettings.MotionExcludedRegions.GetRegionsAsByteArray();

                // An empty region array skips the length check; otherwise the string must have
                // exactly one character per cell.
                if (byteArray.Length != 0 && byteArray.Length != motionDetectionExcludeRegions.Length)
                {
                    throw new ArgumentException("Exclude regions doesn't match grid size", nameof(motionDetectionExcludeRegions));
                }

                // Cells are filled row by row using the current width. Example: width 8 and i = 10
                // give x = 2, y = 1. Any character other than '1' clears the cell.
                for (int i = 0; i < motionDetectionExcludeRegions.Length; i++)
                {
                    char value = motionDetectionExcludeRegions[i];

                    int x = i % motionDetectionSettings.MotionExcludedRegions.RegionsXAxis;
                    int y = i / motionDetectionSettings.MotionExcludedRegions.RegionsXAxis;

                    bool isExcluded = (value == '1') ? true : false;

                    motionDetectionSettings.MotionExcludedRegions.SetRegion(x, y, isExcluded);
                }
            }

            // The re-encoded XML replaces the contract's MotionDetectionXml, which the caller then
            // saves.
            original.MotionDetectionXml = motionDetectionSettings.Config2Xml();
        }



        /// <summary>
        /// The exclude region string's length: one character a cell of the square grid.
        /// </summary>
        private static int CalculateGridLength(GridSizeType gridSize)
        {
            int size = ConvertGridSizeToInt32(gridSize);
            // Example: if the grid size converts to 8, the string must be 64 characters.
            return size * size;
        }

        /// <summary>
        /// The method returns nothing, so each check can stop the update only by throwing; the
        /// GENERIC_WRITE permission check runs before the id check.
        /// </summary>
        internal static void UpdateMotionDetectionValidation(IGeminiRequestContext requestContext,
            string motionDetectionId,
            int? manualSensitivity,
            int? threshold,
            ProcessTimeType? processTime,
            DetectionMethod.DetectionMethodType? detectionMethod,
            HardwareAccelerationMode.HardwareAccelerationModeType? hardwareAccelerationMode,
            GridSizeType? gridSize,
            string excludeRegions)
        {
            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.Camera,
                "GENERIC_WRITE",
                motionDetectionId);

            Validation.GridSize(gridSize, "gridSize", true);
            Validation.MotionDetectionThresholdMilliseconds(processTime, "processTime", true);
            Validation.MotionDetectionMethod(detectionMethod, "detectionMethod", true);

            // Regions are checked only when non-empty; a length is demanded only when the request
            // carries a grid size, otherwise null is passed and MergeMotionDetectionSettings later
            // compares against the stored grid.
            if (string.IsNullOrEmpty(excludeRegions) == false)
            {
                int? requiredLength = null;
                if (gridSize.HasValue)
                {
                    requiredLength = CalculateGridLength(gridSize.Value);
                }
                Validation.GridRegions(excludeRegions, "excludeRegions", requiredLength);
            }

            if (manualSensitivity.HasValue)
            {
                Validation.ValidateInt32(manualSensitivity, "manualSensitivity", 0, 300, true);
            }

            if (threshold.HasValue)
            {
                Validation.ValidateInt32(threshold, "threshold", 0, 10000, true);
            }

            Validation.CheckObjectId(ref motionDetectionId, "motionDetectionId", false);
            Validation.MotionDetectionHardwareAcceleration(hardwareAccelerationMode, "hardwareAccelerationMode", true);
        }

    }
}
