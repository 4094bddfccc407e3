/*
 * Converts a get-device-presets task's XML result into Configuration API objects.
 * ConvertTaskResponse parses the preset XML carried in the result and turns each preset element
 * into a read-only PtzPreset child item. CreateGetDevicePresetsResultProperties reads the same
 * kind of result from a finished task's status and builds three properties from it: a camera path,
 * a session data id and a list of affected patrolling profile paths. The public property builders
 * are also callable on their own, and they share the key constants declared at the top of the
 * class.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal class GetDevicePresetsTaskResultDefinition
    {
        /// <summary>
        /// Property keys for the result properties; SessionDataIdKey is public so other code can
        /// look the value up by the same key.
        /// </summary>
        private const string CameraPathKey = "CameraPath";
        private const string AffectedProfileIdsKey = "AffectedProfileIds";
        public const string SessionDataIdKey = "SessionDataId";

        /// <summary>
        /// Parses the task result, then loads its PresetXml into a second document and walks the
        /// root's "preset" children in document order. Each preset must carry a "name" child
        /// element and an "id" attribute, because both are dereferenced directly. Presets are
        /// returned as child items with an empty Path and only Name and Id, both not settable. If
        /// there are no preset elements, the result is an empty array.
        /// </summary>
        public static ConfigurationItem[] ConvertTaskResponse(string xml)
        {
            var result = GetDevicePresetsTaskResult.FromXml(xml);
            var configurationItems = new List<ConfigurationItem>();

            var xml2 = new XmlDocument();
            xml2.LoadXml(result.PresetXml);
            // SelectNodes("preset") matches only direct children of the first node, not deeper
            // descendants.
            foreach (XmlNode presetNode in xml2.FirstChild.SelectNodes("preset"))
            {
                var name = presetNode["name"].InnerText;
                var id = presetNode.Attributes["id"].InnerText;

                configurationItems.Add(new ConfigurationItem
                    {
                        DisplayName = name,
                        ItemType = "PtzPreset",
                        ItemCategory = ItemCategories.ChildItem,
                        Path = "",
                        Properties = new[]
                            {
                                new Property("Name", name)
                                    {
                                        IsSettable = false                             
                                    },
                                new Property("Id", id)
                                    {
                                        IsSettable = false                               
                                    }
                            }
                    });
            }

            return configurationItems.ToArray();
        }

        /// <summary>
        /// The result XML is read from AsyncStatus.LastException, and only when the task finished
        /// with Succeeded and that text is non-empty. In every other case, including a failed task,
        /// an empty array is returned. When there is a result, the properties come in a fixed
        /// order: CameraPath, SessionDataId, then AffectedProfileIds.
        /// </summary>
        public static Property[] CreateGetDevicePresetsResultProperties(Task task)
        {
            var properties = new List<Property>();

            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded
                && !String.IsNullOrEmpty(task.AsyncStatus.LastException))
            {
                var result = GetDevicePresetsTaskResult.FromXml(task.AsyncStatus.LastException);
                // The camera path is built from the result's DeviceId with item type "Camera", and
                // only its text form is stored.
                var propertyCameraPath = ConfigurationItemPath.CreateItemPath("Camera", result.DeviceId);
                properties.Add(PropertyCameraPath(propertyCameraPath.Text));
                properties.Add(SessionDataIdProperty(result.SessionDataId));
                properties.Add(AffectedProfileIdsProperty(result.AffectedProfileIds));
            }

            return properties.ToArray();
        }

        private static Property PropertyCameraPath(string path)
        {
            return new Property(CameraPathKey, path)
                {
                    ValueType = "Path",
                    IsSettable = false,
                    DisplayName = ConfigurationApiResources.PropertyCameraPath,
                    ItemReference = true,
                    ServerValidation = false,
                    TranslationId = "PropertyCameraPath",
                    UIImportance = UIImportance.Default,
                    SortKey = 1
                };
        }

        /// <summary>
        /// Formats the id with invariant culture, so 1234 becomes "1234" and -5 becomes "-5", with
        /// no culture-specific grouping. Unlike the other result properties, this one is settable.
        /// </summary>
        public static Property SessionDataIdProperty(long sessionDataId)
        {
            string idString = sessionDataId.ToString(CultureInfo.InvariantCulture);

            return new Property(SessionDataIdKey, idString)
                {
                    ValueType = "Int",
                    IsSettable = true,
                    UIImportance = UIImportance.Summary,
                    DisplayName = ConfigurationApiResources.PropertySessionDataId,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertySessionDataId",
                    ToolTipTranslationId = "PropertySessionDataIdToolTip"
                };
        }

        /// <summary>
        /// Splits the comma-separated ids, skips empty entries, turns each id into a
        /// PatrollingProfile item path, and joins the paths with ';'. For "7,,9," the split gives
        /// "7", "", "9" and ""; only 7 and 9 produce paths, so the value is "path7;path9" once the
        /// trailing ';' is trimmed. An empty input yields an empty value.
        /// </summary>
        public static Property AffectedProfileIdsProperty(string idString)
        {
            string pathString = "";
            var ids = idString.Split(',');
            foreach (var id in ids)
            {
                if (!string.IsNullOrEmpty(id))
                {
                    pathString += ConfigurationItemPath.CreateItemPath("PatrollingProfile", id).Text + ";";
                }
            }
            // Removes the separator left after the last path.
            pathString = pathString.TrimEnd(';');

            return new Property(AffectedProfileIdsKey, pathString)
                {
                    ValueType = "PathList",
                    IsSettable = false,
                    UIImportance = UIImportance.Default,
                    DisplayName = ConfigurationApiResources.PropertyAffectedProfileIds,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyAffectedProfileIds",
                    ToolTipTranslationId = "PropertyAffectedProfileIdsToolTip"
                };
        }
    }
}
