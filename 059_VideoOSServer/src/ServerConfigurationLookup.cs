using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.Properties;

namespace VideoOS.Server
{
    /// <summary>
    /// Implementation of <see cref="IServerConfigurationLookup"/>
    /// </summary>
    internal sealed class ServerConfigurationLookup : IServerConfigurationLookup
    {
        /// <summary>
        /// Set once in the constructor. Most lookups here go through its DataComponentFactory, but
        /// some use ConfigurationDataManager statics, a new ServerEnvironment or Server.Instance
        /// instead.
        /// </summary>
        private Server server;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="server"></param>
        public ServerConfigurationLookup(Server server)
        {
            // The server is not null-checked. Where the factory is read inside a catch-all try,
            // such as IsRecorderRegistered, a null server yields false instead of an exception.
            this.server = server;
        }

        /// <summary>
        /// Check whether or not a given recorderId is registered within the recorder and return the result
        /// </summary>
        /// <remarks>
        /// This methods will return false if the recorderId isn't known
        /// </remarks>
        /// <param name="recorderId"></param>
        /// <returns>return true if found, false otherwise</returns>
        public bool IsRecorderRegistered(Guid recorderId)
        {
            try
            {
                return RecorderConfigData.RecorderExists(server.DataComponentFactory, recorderId);
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown so the bare catch below cannot swallow it.
                // Every other failure becomes a false result.
                throw;
            }
            catch
            {
            }
            // An unknown recorder and a failed lookup both give false, so callers cannot tell them
            // apart. RecorderExists lets failures through when the difference matters.
            return false;
        }

        /// <summary>
        /// Check whether or not a given recorderId is registered within the recorder and return the result
        /// </summary>
        /// <remarks>
        /// Exceptions other than the check's result are passed on to the caller
        /// </remarks>
        /// <param name="recorderId"></param>
        /// <returns>return true if found, false otherwise</returns>
        public bool RecorderExists(Guid recorderId)
        {
            // There is no catch-all here, so any exception from the lookup reaches the caller. The
            // OutOfMemoryException clause only rethrows.
            try
            {
                return RecorderConfigData.RecorderExists(server.DataComponentFactory, recorderId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
        }

        /// <summary>
        /// Check whether or not a given recorderId is enabled within the recorder and return the result
        /// </summary>
        /// <remarks>
        /// This methods will return false if the recorderId isn't known
        /// </remarks>
        /// <param name="recorderId"></param>
        /// <returns>return true if enabled, false otherwise</returns>
        public bool IsRecorderEnabled(Guid recorderId)
        {
            try
            {
                return RecorderConfigData.RecorderEnabled(server.DataComponentFactory, recorderId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
            // As with registration, an unknown recorder and a failed lookup both yield false.
            return false;
        }

        /// <summary>
        /// Checks whether a specific recorder has defined device data distribution with locked destinations
        /// </summary>
        /// <param name="recorderId">Recorder ID</param>
        /// <returns><c>True</c> is the device has device data distribution with locked destinations defined, <c>False</c> if not</returns>
        public bool RecorderHasLockedDeviceDataDistribution(Guid recorderId)
        {
            // A fresh evidence-lock component is created for each call and disposed once the
            // single query returns. Exceptions are not caught.
            using (IEvidenceLockComponent evidenceLock = server.DataComponentFactory.CreateEvidenceLockComponent())
            {
                return evidenceLock.RecorderHasLockedDeviceDataDistribution(recorderId);
            }
        }

        /// <summary>
        /// Find the recorder display name given the recorder id
        /// </summary>
        /// <param name="recorderId"></param>
        /// <returns>Recorder display name. If an error occurs, a string.Empty is returned</returns>
        public string FindRecorderDisplayName(Guid recorderId)
        {
            try
            {
                return ConfigurationDataManager.FindRecorderNameByRecorderId(recorderId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
            // An empty string signals both "not found" and "lookup failed".
            return String.Empty;
        }

        /// <summary>
        /// Query the RecorderId given the ServiceId
        /// </summary>
        /// <param name="serviceId">Recorder Service id</param>
        /// <returns>RecorderId</returns>
        public Guid FindRecorderIdFromServiceId(Guid serviceId)
        {
            // Not guarded, so exceptions from the configuration lookup reach the caller.
            return ConfigurationDataManager.FindRecorderIdFromServiceId(serviceId);
        }

        /// <summary>
        /// Find the device display name given the device id
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns>Device display name. If an error occurs, a string.Empty is returned</returns>
        public string FindDeviceDisplayName(Guid deviceId)
        {
            try
            {
                return ConfigurationDataManager.FindDeviceNameByDeviceId(deviceId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
            return String.Empty;
        }

        /// <summary>
        /// Check whether or not there is an evidence-lock for a given device
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <returns>True if the device contains an evidence-lock, false if not</returns>
        public bool DeviceHasEvidenceLock(string deviceId)
        {
            using (IEvidenceLockComponent evidenceLock = server.DataComponentFactory.CreateEvidenceLockComponent())
            {
                return evidenceLock.DeviceHasEvidenceLock(deviceId);
            }
        }

        /// <summary>
        /// Query the DeviceEdgeTrackId using a device id
        /// </summary>
        /// <param name="deviceId">The device id</param>
        /// <returns>Returns the DeviceEdgeTrackId</returns>
        public Guid QueryDeviceEdgeTrackIdByDeviceId(Guid deviceId)
        {
            return ConfigurationDataManager.QueryDeviceEdgeTrackIdByDeviceId(deviceId);
        }

        /// <summary>
        /// Query the device data distributions for the device
        /// </summary>
        /// <param name="deviceId">The device id</param>
        /// <param name="recorderId">The recorder id</param>
        public DeviceDataDistribution[] QueryDeviceDataDistribution(Guid deviceId, Guid recorderId)
        {
            // The factory comes from a new ServerEnvironment rather than from the server passed to
            // the constructor.
            return DeviceDataDistribution.QueryDeviceDataDistribution(new ServerEnvironment().DataComponentFactory, deviceId, recorderId);
        }

        /// <summary>
        /// Find the source display name of the source id, using the event generator details stored in the configuration.
        /// </summary>
        /// <remarks>
        /// If for instance the source id points to a device we will look into the configuration for the display name of the device.
        /// </remarks>
        /// <param name="sourceId"></param>
        /// <param name="sourceType"></param>
        /// <returns>Source display name. If error occurs, the unknown source text is returned.</returns>
        public string FindSourceDisplayName(Guid sourceId, SourceType sourceType)
        {
            // The unknown-source text stays when a device or recorder lookup throws. It is also
            // kept for every source type without a case below, such as Hardware or None.
            string strSourceDisplayName = VideoOS.Server.Properties.Resources.EventGeneratorSourceUnknown;
            switch (sourceType)
            {
                case SourceType.Device:
                    {
                        try
                        {
                            strSourceDisplayName = VideoOS.Server.DataComponents.ConfigurationDataManager.FindDeviceNameByDeviceId(sourceId);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                            // do nothing. string is already set.
                        }
                        break;
                    }
                case SourceType.Recorder:
                    {
                        try
                        {
                            strSourceDisplayName = VideoOS.Server.DataComponents.ConfigurationDataManager.FindRecorderNameByRecorderId(sourceId);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                            // do nothing. string is already set.
                        }
                        break;
                    }
                case SourceType.External:
                    {
                        // External, System and Server sources get fixed resource texts. sourceId
                        // is not consulted for them.
                        strSourceDisplayName = VideoOS.Server.Properties.Resources.EventGeneratorSourceExternal;
                        break;
                    }
                case SourceType.System:
                    {
                        strSourceDisplayName = VideoOS.Server.Properties.Resources.EventGeneratorSourceSystem;
                        break;
                    }
                case SourceType.Server:
                    {
                        strSourceDisplayName = VideoOS.Server.Properties.Resources.EventGeneratorSourceServer;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return strSourceDisplayName;
        }

        /// <summary>
        /// Given an eventTypeId, query the configuration to determine the source type
        /// </summary>
        /// <param name="eventTypeId">The EventTypeId</param>
        /// <returns>Returns the SourceType.</returns>
        public SourceType FindEventSourceTypeFromEventTypeID(Guid eventTypeId)
        {
            string strEventGeneratorType = String.Empty;
            try
            {
                // Any failure other than OutOfMemoryException leaves the string empty. That is
                // then reported as External.
                strEventGeneratorType = VideoOS.Server.DataComponents.ConfigurationDataManager.FindEventTypeGeneratorTypeByEventTypeId(eventTypeId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // do nothing. string is already set.
            }

            if (!String.IsNullOrEmpty(strEventGeneratorType))
                return ConvertEventGeneratorTypeToSourceType(strEventGeneratorType);
            // A null or empty generator type maps to External, not None. A non-empty but
            // unrecognised type maps to None in the converter.
            return SourceType.External;
        }

        /// <summary>
        /// Given an eventTypeId, query the configuration to determine the subtype
        /// </summary>
        /// <param name="eventTypeId">The EventTypeId</param>
        /// <returns>Returns the Subtype.</returns>
        public Subtype FindEventSourceSubtypeFromEventTypeID(Guid eventTypeId)
        {
            string strEventGeneratorSubtype = String.Empty;
            try
            {
                strEventGeneratorSubtype = VideoOS.Server.DataComponents.ConfigurationDataManager.FindEventTypeGeneratorSubtypeByEventTypeId(eventTypeId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (ConfigurationDataSubsystemException)
            {
                // Should be an "unknown eventid"
            }

            if (!String.IsNullOrEmpty(strEventGeneratorSubtype))
                return ConvertEventGeneratorSubtypeToSubType(strEventGeneratorSubtype);
            // A missing, empty or failed subtype yields Subtype.Unknown.
            return Subtype.Unknown;
        }

        /// <summary>
        /// Given an eventTypeId, query the configuration to determine the event display name
        /// </summary>
        /// <param name="eventTypeId">The EventTypeId</param>
        /// <param name="defaultValue">The default view name</param>
        /// <returns>Returns the DisplayName.</returns>
        public string FindEventDisplayNameFromEventTypeID(Guid eventTypeId, string defaultValue)
        {
            // defaultValue is returned only when no definition could be read.
            string displayName = defaultValue;
            string xmlDefinition = null;
            try
            {
                xmlDefinition = VideoOS.Server.DataComponents.ConfigurationDataManager.FindEventTypeDefinitionByEventTypeId(eventTypeId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }

            if (!String.IsNullOrEmpty(xmlDefinition))
            {
                // Parsing happens outside the try, so a malformed definition throws to the caller.
                // When a definition exists, its DisplayName is used as is, even if empty, with no
                // fallback to defaultValue.
                VideoOS.Management.Common.DefinitionValues values = VideoOS.Management.Common.EventDefinition.GetDefinitionValues(xmlDefinition);
                displayName = values.DisplayName;
            }
            return displayName;
        }

        /// <summary>
        /// Query the storageId given the recorderId
        /// </summary>
        /// <param name="recorderId">The recorder id</param>
        /// <returns>Returns the storageId</returns>
        public Guid QuerydDefaultStorageIdByRecorder(Guid recorderId)
        {
            return ConfigurationDataManager.FindDefaultStorageIdByRecorder(recorderId);
        }

        /// <summary>
        /// Returns the value for the AVI compression codec setting
        /// </summary>
        public string FindAVICodec()
        {
            // A new ConfigurationManager is built and disposed on every call, so repeated calls
            // reload the configuration data.
            using (ConfigurationManager cm = new ConfigurationManager(new ConfigurationDataSetLoader(server.Data)))
            {
                SystemSetting setting = cm.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.AVICodec.ToString()];
                if (setting == null)
                {
                    // An absent setting is reported as an empty string rather than null.
                    return String.Empty;
                }
                return setting.Value;
            }
        }

        /// <summary>
        /// Returns the value for the Hardware for a given hardware id
        /// </summary>
        public IPHardware FindIPHardware(Guid hardwareId)
        {
            // This reads from Server.Instance rather than the server given to the constructor. The
            // two differ if the instance is replaced.
            using (ConfigurationManager cm = new ConfigurationManager(new ConfigurationDataSetLoader(VideoOS.Server.Server.Instance.Data)))
            {
                IPHardware hardware = cm.FindHardwareByHardwareId(hardwareId);
                // The result is returned as found. If no hardware matches, whatever
                // FindHardwareByHardwareId returns is passed on.
                return hardware;
            }
        }

        #region Internal Help Methods

        /// <summary>
        /// Convert the eventGeneratorType string retrieved from the configuration and convert it into a valid SourceType
        /// </summary>
        /// <param name="eventGeneratorType"></param>
        /// <returns>SourceType as an enum</returns>
        private static SourceType ConvertEventGeneratorTypeToSourceType(string eventGeneratorType)
        {
            // In order to not having Driver written for DRARIVEL version4.3 to be impacted,
            // Will not change the name of enum item SourceType.DRARIVEL, once SourceType.DRARIVEL is used in eventqueue
            switch (eventGeneratorType)
            {
                // Matching is exact and case-sensitive, so "timer" or "device" would fall to
                // SourceType.Unknown.
                case "Timer":
                case "System":
                case "SystemDashboard":
                    return SourceType.System;
                case "Server":
                    return SourceType.Server;
                case "External":
                // DRARIVEL generators are reported as External. DRARIVEL-based device generators map to
                // Device instead.
                case "DRARIVEL":
                    return SourceType.External;
                case "Recorder":
                    return SourceType.Recorder;
                case "Device":
                case "RecorderPlugin":
                case "DriverDevice":
                case "DRARIVELDevice":
                    return SourceType.Device;
                case "Hardware":
                case "DriverHardware":
                    return SourceType.Hardware;
                default:
                    return SourceType.Unknown;
            }
        }

        /// <summary>
        /// Maps the configuration's subtype string to Subtype. Matching is exact and
        /// case-sensitive, and any other value yields Subtype.Unknown.
        /// </summary>
        private static Subtype ConvertEventGeneratorSubtypeToSubType(string eventGeneratorSubtype)
        {
            switch (eventGeneratorSubtype)
            {
                case "Device":
                    return Subtype.Device;
                case "Server":
                    return Subtype.Server;
                case "Disk":
                    return Subtype.Disk;
                case "Storage":
                    return Subtype.Storage;
                default:
                    return Subtype.Unknown;
            }
        }
        #endregion //Internal Help Methods
    }

}
