using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Caching;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Links each device type to its security namespace and to the type name stored in the
    /// database.
    /// </summary>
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
        /// Holds only these six types. Any other DeviceType used as a key throws
        /// KeyNotFoundException.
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

    /// <summary>
    /// Maps permission keys and device ids to device types. The device id results are cached for
    /// the life of the instance.
    /// </summary>
    internal class DeviceTypeLookup : IDeviceTypeLookup
    {
        /// <summary>
        /// Double-checked lock. The volatile field makes sure other threads see the fully built
        /// instance.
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

        /// <summary>
        /// Entries have no sliding expiration and no absolute expiration, so a device's type stays
        /// cached until the cache is disposed.
        /// </summary>
        private MemoryCache deviceTypeCache = new MemoryCache("DeviceTypeCache");
        private Dictionary<string, DeviceType> deviceSecurityAttributeDeviceTypeMap = new Dictionary<string, DeviceType>();

        public DeviceTypeLookup()
        {
            ResolveSecurityAttributes(typeof(VideoOS.Common.Integration.Security.BuiltInPermissions.DeviceSecurity.Camera), DeviceType.Camera);
            // PTZ and speak permission keys map to the camera and speaker types alongside the
            // device permission keys.
            ResolveSecurityAttributes(typeof(VideoOS.Common.Integration.Security.BuiltInPermissions.Ptz), DeviceType.Camera);
            ResolveSecurityAttributes(typeof (VideoOS.Common.Integration.Security.BuiltInPermissions.DeviceSecurity.Microphone), DeviceType.Microphone);
            ResolveSecurityAttributes(typeof (VideoOS.Common.Integration.Security.BuiltInPermissions.DeviceSecurity.Speaker), DeviceType.Speaker);
            ResolveSecurityAttributes(typeof (VideoOS.Common.Integration.Security.BuiltInPermissions.Speak), DeviceType.Speaker);
            ResolveSecurityAttributes(typeof (VideoOS.Common.Integration.Security.BuiltInPermissions.DeviceSecurity.Input), DeviceType.Input);
            ResolveSecurityAttributes(typeof (VideoOS.Common.Integration.Security.BuiltInPermissions.DeviceSecurity.Output), DeviceType.Output);
            ResolveSecurityAttributes(typeof (VideoOS.Common.Integration.Security.BuiltInPermissions.DeviceSecurity.Metadata), DeviceType.Metadata);
        }

        private void ResolveSecurityAttributes(Type type, DeviceType deviceType)
        {
            // FlattenHierarchy with Static also returns public static fields inherited from base
            // types. Only string values are used.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
            {
                var key = field.GetValue(null) as string;
                if (key != null)
                {
                    // Dictionary.Add throws on a duplicate, so the same key string in two
                    // permission classes makes the constructor fail.
                    deviceSecurityAttributeDeviceTypeMap.Add(key, deviceType);
                }
            }
        }

        public DeviceType QueryDeviceTypeFromSecurityAttributeValue(string securityAttributeValue)
        {
            DeviceType dt;
            // A null value makes TryGetValue throw ArgumentNullException.
            if (!deviceSecurityAttributeDeviceTypeMap.TryGetValue(securityAttributeValue, out dt))
            {
                // -1 is the sentinel for an unknown key. No member of DeviceType is known to hold
                // it, so callers compare against (DeviceType)(-1).
                dt = (DeviceType)(-1);
            }

            return dt;
        }

        public DeviceType QueryDeviceTypeFromDeviceId(IGeminiRequestContext requestContext, string deviceId)
        {
            Validation.CheckObjectId(ref deviceId, "deviceId", false);

            // first try getting it out of the cache, that's much faster than going through the database
            object dt = deviceTypeCache.Get(deviceId.ToUpperInvariant());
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
                    // A device that is not found is not cached, so every later lookup for it goes
                    // to the database again.
                    return (DeviceType) (-1);
                }
                var policy = new CacheItemPolicy { SlidingExpiration = ObjectCache.NoSlidingExpiration };
                // Add does nothing if another thread has already cached the same key.
                deviceTypeCache.Add(deviceId.ToUpperInvariant(), deviceInfo.DeviceType, policy);

                return deviceInfo.DeviceType;
            }
            catch (DatabaseException e)
            {
                // Database failures reach callers as DatabaseConnectionException, which
                // QueryDeviceSecurityNamespaceId passes on unchanged.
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
        
            if (deviceType == unchecked((DeviceType)(-1)))
            {
                throw new UnknownDeviceException("Device could not be found. Id: " + deviceId);
            }

            // A device type outside the dictionary throws KeyNotFoundException here.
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
                if (deviceTypeCache != null)
                {
                    deviceTypeCache.Dispose();
                    deviceTypeCache = null;
                }
            }
        }
    }
}
