using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.WebService.Common.ServerCommandService;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Extensions to help locating and converting properties in the JSON content.
    /// </summary>
    internal static class JObjectUtil
    {
        /// <summary>
        /// Finds and converts a property to a DateTime.
        ///
        /// Will return the defaultTime if the property is not in the content or the content is null.
        /// </summary>
        internal static DateTime GetTimeValue(JObject content, string propertyName, DateTime? defaultTime)
        {
            // A property that is present but neither a JSON date nor a parsable string throws,
            // even when a default is given.
            if (content != null && content.TryGetValue(propertyName, out JToken property))
            {
                if (property.Type == JTokenType.Date)
                {
                    return property.Value<DateTime>();
                }
                if (property.Type == JTokenType.String)
                {
                    if (DateTime.TryParse(property.Value<string>(), out DateTime result))
                    {
                        return result;
                    }
                }
                throw new ArgumentException("Invalid time format");
            }
            if (defaultTime != null)
            {
                return (DateTime)defaultTime;
            }
            // A missing property with no default is an error.
            throw new PropertyInvalidException("property missing", propertyName);
        }

        /// <summary>
        /// As above, with DateTime.MinValue for a missing property (the evidence lock's optional times).
        /// </summary>
        internal static DateTime GetTimeValue(JObject content, string propertyName)
        {
            return GetTimeValue(content, propertyName, DateTime.MinValue);
        }

        internal static string GetStringValue(JObject content, string propertyName, bool allowDefault = false)
        {
            if (content != null && content.TryGetValue(propertyName, out JToken result))
            {
                return result.Value<string>();
            }
            if (allowDefault)
                return null;
            throw new PropertyInvalidException("property missing", propertyName);
        }

        internal static TimeSpan GetTimeSpanValue(JObject content, string propertyName)
        {
            // Defaults to one hour when the property or the content is missing.
            var timeSpan = new TimeSpan(1, 0, 0);
            if (content != null && content.TryGetValue(propertyName, out JToken value))
            {
                // The token's text must be in TimeSpan form, e.g. "01:30:00" gives 90 minutes.
                if (!TimeSpan.TryParse(value.ToString(), out timeSpan))
                {
                    throw new PropertyInvalidException("Invalid timeSpan format", propertyName);
                }
            }
            return timeSpan;
        }
        internal static int GetNumberValue(JObject content, string propertyName)
        {
            if (content != null && content.TryGetValue(propertyName, out JToken value))
            {
                // Only JSON integers are accepted; a number written as a string such as "5" is
                // rejected. A missing property gives 0.
                if (value.Type == JTokenType.Integer)
                {
                    return value.Value<int>();
                }
                throw new PropertyInvalidException("Invalid number format", propertyName);
            }
            return 0;
        }
        internal static bool GetBoolValue(JObject content, string propertyName, bool defaultValue = false)
        {
            if (content != null && content.TryGetValue(propertyName, out JToken value))
            {
                // Only JSON true or false is accepted, not the strings "true" or "false".
                if (value.Type == JTokenType.Boolean)
                {
                    return value.Value<bool>();
                }
                throw new PropertyInvalidException("Invalid boolean format", propertyName);
            }
            return defaultValue;
        }

        /// <summary>
        /// Get property with a list of strings.
        /// </summary>
        /// <param name="content">The content</param>
        /// <param name="propertyName">Name of the property that represent the array with strings</param>
        /// <param name="allowDefault">If the property is missing with value true, there will be no ArgumentException</param>
        /// <returns>null in case of missing property and allowDefault is true</returns>
        internal static string[] GetStringListValue(JObject content, string propertyName, bool allowDefault)
        {
            if (content == null || !content.TryGetValue(propertyName, out JToken values))
            {
                if (allowDefault)
                    return null;

                throw new PropertyInvalidException("Property missing", propertyName);
            }
            // A present property that is not an array gives null instead of throwing.
            if (values.Type == JTokenType.Array)
            {
                var strings = new List<string>();
                foreach (var element in values.Children())
                {
                    // Empty and null array elements are dropped, so the result can be shorter than
                    // the array.
                    if (!string.IsNullOrEmpty(element.Value<string>()))
                        strings.Add(element.Value<string>());
                }
                return strings.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Extract "retentionOption" with retentionType and retentionUnits.
        /// </summary>
        /// <param name="content">The content</param>
        /// <param name="units">The "retentionUnits" as a number</param>
        /// <param name="retentionType">The retentionType. E.g "days"</param>
        /// <returns>false if "retentionOption" is missing in the content</returns>
        internal static bool GetRetentionOptions(JObject content, out int units, out string retentionType)
        {
            // Throws if content is null, because it is not checked here.
            if (content.TryGetValue("retentionOption", out JToken retentionOption))
            {
                var type = retentionOption.SelectToken("retentionType");
                var units2 = retentionOption.SelectToken("retentionUnits");
                // Both retentionType and retentionUnits must be present, otherwise the method
                // reports false with zero and null.
                if (type != null && units2 != null)
                {
                    units = units2.Value<int>();
                    retentionType = type.Value<string>();
                    return true;
                }
            }
            units = 0;
            retentionType = null;
            return false;
        }

        /// <summary>
        /// Extract devicePaths and resourceTypes into devices and types.
        /// 
        /// devicePaths is an array with device path type[id]. Will be verified and added to deviceIds.
        /// resourceTypes contains the type, like "cameras", "microphones", "speakers"
        /// </summary>
        internal static void FetchDeviceIdAndTypes(JObject content, out Guid[] deviceIds, out MediaDeviceType[] mediaTypes, out Dictionary<Guid, string> deviceTypeIndex)
        {
            var deviceIdList = new List<Guid>();
            var typeSet = new HashSet<MediaDeviceType>();
            deviceTypeIndex = new Dictionary<Guid, string>();

            // Both devicePaths and resourceTypes are optional. With neither present, the outputs
            // are empty arrays and an empty index.
            if (content.TryGetValue("devicePaths", out JToken devicesTokens))
            {
                if (devicesTokens.Type != JTokenType.Array)
                {
                    throw new ArgumentException("devicePaths should be an array");
                }

                foreach (var devicePath in devicesTokens.Children())
                {
                    var idToken = devicePath.SelectToken("id");
                    var typeToken = devicePath.SelectToken("type");
                    if (idToken == null || typeToken == null)
                    {
                        throw new ArgumentException("Incorrect formatted path in devicePaths");
                    }

                    if (!Guid.TryParse(idToken.Value<string>(), out Guid id))
                    {
                        throw new ArgumentException("id is not a GUID");
                    }

                    // An unknown type throws here, before the id is recorded, so the outputs never
                    // hold a device with an unsupported type.
                    var mediaDeviceType = ConvertResourceToMediaType(typeToken.Value<string>());

                    // A repeated id is added to deviceIds again, while the index keeps one entry
                    // per id.
                    deviceIdList.Add(id);
                    typeSet.Add(mediaDeviceType);
                    // The index stores the enum name, e.g. "cameras" is stored as "Video", not as
                    // the resource name.
                    deviceTypeIndex[id] = mediaDeviceType.ToString();
                }
            }

            if (content.TryGetValue("resourceTypes", out JToken resourceTypes))
            {
                if (resourceTypes.Type != JTokenType.Array)
                {
                    throw new ArgumentException("resourceTypes should be an array");
                }

                foreach (var resourceType in resourceTypes.Children())
                {
                    var deviceType = ConvertResourceToMediaType(resourceType.Value<string>());
                    // The set collapses types listed in both arrays, or listed twice, into one
                    // entry.
                    typeSet.Add(deviceType);
                }
            }

            deviceIds = deviceIdList.ToArray();
            mediaTypes = typeSet.ToArray();
        }


        /// <summary>
        /// Verify "devicePath" in the content and return the id.
        /// </summary>
        /// <param name="content">The content</param>
        /// <returns>id of the devicePath</returns>
        internal static Guid VerifyDeviceId(JObject content)
        {
            if (content != null && content.TryGetValue("devicePath", out var devicePath))
            {
                // The type must be present but its value is not checked, unlike in
                // FetchDeviceIdAndTypes.
                var idToken = devicePath.SelectToken("id");
                var typeToken = devicePath.SelectToken("type");
                if (idToken == null || typeToken == null)
                {
                    throw new PropertyInvalidException("Incorrect formatted", "devicePath");
                }
                if (!Guid.TryParse(idToken.Value<string>(), out Guid id))
                {
                    throw new PropertyInvalidException("id is not a GUID", "devicePath");
                }
                return id;
            }
            throw new PropertyInvalidException("Missing or incorrect formatted", "devicePath");
        }

        /// <summary>
        /// Collect the ids of an array of PathDataModel.
        /// </summary>
        /// <returns>An array of the ids as strings.</returns>
        internal static string[] VerifyDeviceIds(PathDataModel[] paths)
        {
            var ids = new List<string>();
            // The ids are copied as they are; nothing here parses them or checks them as GUIDs.
            foreach (var path in paths)
            {
                var devicePath = path.Id;
                ids.Add(devicePath);
            }
            return ids.ToArray();
        }

        private static MediaDeviceType ConvertResourceToMediaType(string deviceType)
        {
            // The match is case sensitive: "Cameras" throws.
            switch (deviceType)
            {
                case "cameras":
                    return MediaDeviceType.Camera;
                case "microphones":
                    return MediaDeviceType.Microphone;
                case "speakers":
                    return MediaDeviceType.Speaker;
                default:
                    throw new ArgumentException("Unknown resourceType: "+ deviceType);
            }
        }
    }
}
