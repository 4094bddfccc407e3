/*
 * Maps the "DetectedDeviceInfo" generic entity onto DetectedDeviceInfo for query, listing, create,
 * update and delete. Incoming property arrays are converted into a DetectedDeviceInfo and passed
 * field by field to the service layer. The object it returns is converted back for the reply. The
 * conversions reshape two fields: IpAddress and Port travel together as one http Address string,
 * and State travels as the enum member's name.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using VideoOS.Management.Common;

    [EntityName("DetectedDeviceInfo")]
    internal class DetectedDeviceInfoGeneric : IGenericObjectSupport2
    {
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad)
        {
            // SingleOrDefault yields null for an unknown id, which converts to a null reply. It
            // throws if several rows come back.
            return ConvertToDetectedDeviceInfoGenericObject2(DetectedDeviceInfo.QueryDetectedDeviceInfosByIds(requestContext, new[] { id }).SingleOrDefault());
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad)
        {
            return ConvertToDetectedDeviceInfoGenericObject2(DetectedDeviceInfo.QueryDetectedDeviceInfosByIds(requestContext, ids));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName,
                                                 string parentEntityName, string parentId, string[] propertiesToLoad)
        {
            // Device ids are listed only under the ManagementServer parent. parentId is ignored,
            // and any other parent or entity name returns null.
            if (parentEntityName == "ManagementServer" && entityName == "DetectedDeviceInfo")
            {
                return DetectedDeviceInfo.QueryDetectedDeviceInfoIds(requestContext);
            }

            return null;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties)
        {
            // Properties missing from the request keep their defaults, so Port 0, the default
            // State and DriverNumber 0 reach validation. A missing Address leaves IpAddress null,
            // which fails IPAddress.TryParse and is rejected.
            DetectedDeviceInfo config = ConvertToDetectedDeviceInfo(properties);

            config = DetectedDeviceInfo.CreateDetectedDeviceInfo(
                requestContext, config.Id, config.IpAddress, config.Port, config.Driver, config.UserName, config.Password,
                config.State, config.RecordingServer, config.MacAddress, config.DriverNumber);
            return ConvertToDetectedDeviceInfoGenericObject2(config);
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties)
        {
            DetectedDeviceInfo config = ConvertToDetectedDeviceInfo(genericObject.Properties);
            // Update passes every field, including defaults for any properties the request
            // omitted.
            config = DetectedDeviceInfo.UpdateDetectedDeviceInfo(requestContext, config.Id, config.IpAddress, config.Port,
                config.Driver, config.UserName, config.Password, config.State, config.RecordingServer, config.MacAddress, config.DriverNumber);
            return ConvertToDetectedDeviceInfoGenericObject2(config);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id)
        {
            DetectedDeviceInfo.DeleteDetectedDeviceInfo(requestContext, id);
        }

        private static GenericObject2[] ConvertToDetectedDeviceInfoGenericObject2(DetectedDeviceInfo[] config)
        {
            List<GenericObject2> go = new List<GenericObject2>();
            foreach (DetectedDeviceInfo c in config)
            {
                go.Add(ConvertToDetectedDeviceInfoGenericObject2(c));
            }

            return go.ToArray();
        }

        private static GenericObject2 ConvertToDetectedDeviceInfoGenericObject2(DetectedDeviceInfo config)
        {
            if (config == null)
            {
                return null;
            }

            List<ObjectProperty2> plist = new List<ObjectProperty2>();
            plist.Add(new ObjectProperty2("Id", config.Id));
            // Password is returned exactly as held, without any decryption step.
            plist.Add(new ObjectProperty2("Password", config.Password));
            plist.Add(new ObjectProperty2("Driver", config.Driver));
            UriBuilder urib = new UriBuilder(Uri.UriSchemeHttp, config.IpAddress) { Port = config.Port };
            plist.Add(new ObjectProperty2("Address", urib.ToString()));
            // Format "G" writes the member's name, or the number for a value with no name. Both
            // forms parse back with Enum.TryParse.
            plist.Add(new ObjectProperty2("State", Enum.Format(typeof(AutomaticDiscoveryState), config.State, "G")));
            plist.Add(new ObjectProperty2("UserName", config.UserName));
            plist.Add(new ObjectProperty2("RecordingServer", config.RecordingServer));
            plist.Add(new ObjectProperty2("MacAddress", config.MacAddress));
            plist.Add(new ObjectProperty2("DriverNumber", config.DriverNumber));
            return new GenericObject2(config.Id.ToString(CultureInfo.InvariantCulture), "DetectedDeviceInfo", plist.ToArray());
        }

        private static DetectedDeviceInfo ConvertToDetectedDeviceInfo(ObjectProperty2[] properties)
        {
            DetectedDeviceInfo config = new DetectedDeviceInfo();
            if (properties.Contains("Id"))
            {
                config.Id = properties.GetProperty<string>("Id");
            }

            if (properties.Contains("Password"))
            {
                config.Password = properties.GetProperty<string>("Password");
            }

            if (properties.Contains("UserName"))
            {
                config.UserName = properties.GetProperty<string>("UserName");
            }

            if (properties.Contains("Driver"))
            {
                config.Driver = properties.GetProperty<string>("Driver");
            }

            if (properties.Contains("Address"))
            {
                // UriBuilder applies scheme defaults, so an Address with no explicit port sets
                // Port to the http default, 80.
                UriBuilder addr = new UriBuilder(properties.GetProperty<string>("Address"));
                config.IpAddress = addr.Host;
                config.Port = addr.Port;
            }

            if (properties.Contains("State"))
            {
                string v = properties.GetProperty<string>("State");
                // This Enum.TryParse overload is case-sensitive and also accepts numeric text, so
                // "3" parses even when no member has that value. Any other text throws
                // InvalidDataException naming the value.
                if (!Enum.TryParse(v, out AutomaticDiscoveryState state))
                {
                    throw new InvalidDataException(String.Format(CultureInfo.InvariantCulture, "Invalid state value when trying to create detected device info: {0}", v));
                }
                config.State = state;
            }

            if (properties.Contains("RecordingServer"))
            {
                config.RecordingServer = properties.GetProperty<string>("RecordingServer");
            }

            if (properties.Contains("MacAddress"))
            {
                config.MacAddress = properties.GetProperty<string>("MacAddress");
            }

            if (properties.Contains("DriverNumber"))
            {
                config.DriverNumber = properties.GetProperty<int>("DriverNumber");
            }

            return config;
        }
    }
}
