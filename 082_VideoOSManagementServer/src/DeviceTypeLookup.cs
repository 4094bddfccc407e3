/*
 * Resolves a device's type and security namespace, either from a legacy security attribute value
 * or from a device id. Id lookups go to the database through a device component taken from the
 * request context. Results are cached in a MemoryCache keyed by the upper-cased id, and the static
 * table of six device types then maps the type to its security namespace. Database failures
 * surface as DatabaseConnectionException, and an unknown id yields the value -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal class DeviceTypeInformation
    {
        public DeviceType DeviceType { get; private set; }
        public Guid SecurityNamespace { get; private set; }
        public string DatabaseString { get; private set; }

        private DeviceTypeInformation(DeviceType deviceType, Guid securityNamespace, string databaseString)
        {
            DeviceType = deviceType;
            SecurityNamespace = securityNamespace;
            DatabaseString = databaseString;
        }

        /// <summary>
        /// Holds exactly six device types. Any other DeviceType value has no entry, so it would
        /// make the indexer in QueryDeviceSecurityNamespaceId throw KeyNotFoundException.
        /// </summary>
        internal static readonly IReadOnlyDictionary<DeviceType, DeviceTypeInformation> DeviceTypeDictionary = new Dictionary<DeviceType, DeviceTypeInformation>()
        {
            {DeviceType.Camera, new DeviceTypeInformation(DeviceType.Camera, SecurityNamespaceIdentifier.Camera, "Camera")},
            {DeviceType.Microphone, new DeviceTypeInformation(DeviceType.Microphone, SecurityNamespaceIdentifier.Microphone, "AudioInput")},
            {DeviceType.Speaker, new DeviceTypeInformation(DeviceType.Speaker, SecurityNamespaceIdentifier.Speaker, "AudioOutput")},
            {DeviceType.Input, new DeviceTypeInformation(DeviceType.Input, SecurityNamespaceIdentifier.Input, "Input")},
            {DeviceType.Output, new DeviceTypeInformation(DeviceType.Output, SecurityNamespaceIdentifier.Output, "Output")},
            {DeviceType.Metadata, new DeviceTypeInformation(DeviceType.Metadata, SecurityNamespaceIdentifier.Metadata, "Metadata")}
        };
    }

    internal class DeviceTypeLookup : IDeviceTypeLookup
    {
        /// <summary>
        /// Double-checked lock: volatile makes a fully built instance visible to threads that skip
        /// the lock, and the second null check inside the lock stops two threads from both creating
        /// one. The public constructor still allows separate instances, each with its own cache.
        /// </summary>
        private static volatile DeviceTypeLookup instance;
        private static object instanceLock = new object();
        public static DeviceTypeLookup Instance
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (instance != null)
                {
                    return instance;
                }
                lock (instanceLock)
                {
                    if (instance == null) instance = new DeviceTypeLookup();
                }
                return instance;
            }
        }

        private MemoryCache deviceTypeCache = new MemoryCache("DeviceTypeCache");
        public DeviceTypeLookup()
        {
        }

        /// <summary>
        /// The device permission keys (the PTZ and speak keys included) are the "Device" attributes of the legacy attribute
        /// mapper (064), each in the security namespace of its device type.
        /// </summary>
        public DeviceType QueryDeviceTypeFromSecurityAttributeValue(string securityAttributeValue)
        {
            // A null value makes the mapper's TryGetValue throw ArgumentNullException.
            var information = VideoOS.Common.Integration.Security.LegacySecurityAttributeMapper.Instance.GetSecurityActionInformation(securityAttributeValue);
            // A match needs the legacy area "Device" and a namespace equal to one of the six table
            // entries. For example, an attribute in the Microphone namespace yields
            // DeviceType.Microphone, while a non-device key falls to null.
            var deviceType = information == null || information.LegacySecurityArea != "Device"
                ? null
                : DeviceTypeInformation.DeviceTypeDictionary.Values.FirstOrDefault(d => d.SecurityNamespace == information.NamespaceId);

            // -1 (DeviceType.Unknown) for a key of no device type.
            return deviceType?.DeviceType ?? (DeviceType)(-1);
        }

        public DeviceType QueryDeviceTypeFromDeviceId(IGeminiRequestContext requestContext, string deviceId)
        {
            Validation.CheckObjectId(ref deviceId, "deviceId", false);

            // first try getting it out of the cache, that's much faster than going through the database
            object dt = deviceTypeCache.Get(deviceId.ToUpperInvariant());
            // The key is upper-cased both here and when adding, so ids that differ only in letter
            // case share one entry.
            if (dt != null)
            {
                return (DeviceType)dt;
            }
            try
            {
                Device deviceInfo = null;

                using (var deviceComponent = requestContext.CreateDeviceComponent())
                {
                    deviceInfo = deviceComponent.QueryDeviceById(deviceId);
                }
                if (deviceInfo == null)
                {
                    // A missing device is not cached, so each later lookup of that id queries the
                    // database again.
                    return (DeviceType) (-1);
                }
                // The policy has no sliding expiration and keeps its default absolute expiration,
                // so an entry stays until the cache evicts it or is disposed. If two callers miss
                // at once, MemoryCache.Add leaves the existing entry in place.
                var policy = new CacheItemPolicy { SlidingExpiration = ObjectCache.NoSlidingExpiration };
                deviceTypeCache.Add(deviceId.ToUpperInvariant(), deviceInfo.DeviceType, policy);

                return deviceInfo.DeviceType;
            }
            catch (DatabaseException e)
            {
                throw new DatabaseConnectionException(e.Message, e);
            }
        }

        public Guid QueryDeviceSecurityNamespaceId(IGeminiRequestContext requestContext, string deviceId)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (deviceId == null)
            {
                throw new ArgumentNullException("deviceId");
            }

            DeviceType deviceType;

            try
            {
                deviceType = QueryDeviceTypeFromDeviceId(requestContext, deviceId);
            }
            catch (DatabaseConnectionException)
            {
                throw;
            }
        
            // -1 is the not-found result from QueryDeviceTypeFromDeviceId, and here it becomes an
            // UnknownDeviceException carrying the id.
            if (deviceType == unchecked((DeviceType)(-1)))
            {
                throw new UnknownDeviceException("Device could not be found. Id: " + deviceId);
            }

            DeviceTypeInformation deviceTypeInformation = DeviceTypeInformation.DeviceTypeDictionary[deviceType];
            return deviceTypeInformation.SecurityNamespace;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The field is null after this, so no id lookup may follow Dispose.
                if (deviceTypeCache != null)
                {
                    deviceTypeCache.Dispose();
                    deviceTypeCache = null;
                }
            }
        }
    }
}
