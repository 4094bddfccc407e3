using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Driver settings (hardware, device, PTZ) as Configuration API items and back.
    /// </summary>
    internal static class SettingsUtil
    {
        /// <summary>
        /// The key of a driver setting's property: "hwid/capability name/type reference id", the three-level form whose second
        /// part the SDK's clients (030 ConfigurationApiProperties, NameConvert) show as the setting's name. The three parts are
        /// those an UpdateDriverSettingsException names.
        /// </summary>
        internal static string PropertyKey(string hwid, string capabilityName, Guid typeReferenceId)
        {
            return hwid + "/" + capabilityName + "/" + typeReferenceId.ToString();
        }

        /// <summary>
        /// An error not tied to one property, with its text and the id of that text.
        /// </summary>
        internal static ErrorResult ConstructErrorResult(string errorText, string errorTextId)
        {
            return new ErrorResult { ErrorProperty = string.Empty, ErrorText = errorText, ErrorTextId = errorTextId };
        }

        /// <summary>
        /// A driver setting that failed its update, on the property of its capability.
        /// </summary>
        internal static ErrorResult ConvertException(UpdateDriverSettingsException exception)
        {
            return new ErrorResult { ErrorProperty = PropertyKey(exception.Hwid, exception.CapabilityName, exception.TypeReferenceId), ErrorText = exception.Message };
        }

        /// <summary>
        /// The driver settings that the item's properties (and its children's) set, each by its key's hwid and capability
        /// name. Properties whose key is no setting key (the PTZ session timeouts, a stream's reference id) are left out;
        /// a key whose hwid or capability the definition does not hold is an error on that property.
        /// </summary>
        internal static List<ErrorResult> ConvertToDriverSettings(ConfigurationItem item, MainDefinition mainDefinition, out DriverSettings driverSettings)
        {
            var errors = new List<ErrorResult>();
            driverSettings = new DriverSettings();
            AddDriverSettings(item, mainDefinition, driverSettings, errors);
            return errors;
        }

        private static void AddDriverSettings(ConfigurationItem item, MainDefinition mainDefinition, DriverSettings driverSettings, List<ErrorResult> errors)
        {
            foreach (var property in item.Properties ?? new Property[0])
            {
                var parts = property.Key?.Split('/');
                if (parts == null || parts.Length != 3)
                {
                    continue;
                }

                CapabilitiesCollection capabilities;
                CapabilityDefinition capability = null;
                try
                {
                    if (mainDefinition.TryGetCapabilitiesByHwid(Hwid.ParseHwid(parts[0]), out capabilities))
                    {
                        capabilities.TryGetValue(parts[1], out capability);
                    }
                }
                catch (ArgumentException)
                {
                }

                if (capability == null)
                {
                    errors.Add(new ErrorResult { ErrorProperty = property.Key, ErrorText = ConfigurationApiResources.ErrorPropertyInvalid, ErrorTextId = "ErrorPropertyInvalid" });
                    continue;
                }

                driverSettings.CreateOrUpdate(capability.Hwid.Text, capability.Name, property.Value, capability.TypeDefinition.ReferenceId.ToString());
            }

            foreach (var child in item.Children ?? new ConfigurationItem[0])
            {
                AddDriverSettings(child, mainDefinition, driverSettings, errors);
            }
        }

        /// <summary>
        /// The driver settings item of a hardware or a device: a child of the same item type with the hwid's own settings,
        /// a "PTZ" child with its PTZ settings and, for a device, a "Stream" child for each stream, as the SDK's
        /// DeviceDriverSettings/HardwareDriverSettings items read them.
        /// </summary>
        internal static ConfigurationItem ConstructDriverSettingsItemAndChildren(IGeminiRequestContext requestContext, MainDefinition mainDefinition, Hwid hwid, string itemType, DriverSettings driverSettings, ConfigurationItemPath parentPath)
        {
            var path = ConfigurationItemPath.CreateItemPath(itemType, parentPath.Id).Text;
            var deviceDefinition = hwid is DeviceHwid ? mainDefinition.HardwareDefinition.GetDeviceDefinition((DeviceHwid)hwid) : null;
            var ptzCapabilities = deviceDefinition != null ? deviceDefinition.PtzSettings?.Capabilities : mainDefinition.HardwareDefinition.PtzSettings?.Capabilities;

            var children = new List<ConfigurationItem>();
            children.Add(CreateSettingsChild(requestContext, mainDefinition, itemType, ConfigurationApiResources.ItemTypeDeviceDriverSettingsGeneral, path, mainDefinition.GetCapabilitiesByHwid(hwid), driverSettings));
            if (ptzCapabilities != null)
            {
                children.Add(CreateSettingsChild(requestContext, mainDefinition, ItemTypes.PTZ, ConfigurationApiResources.ItemTypePTZ, path, ptzCapabilities, driverSettings));
            }

            foreach (StreamDefinition stream in deviceDefinition?.Streams ?? Enumerable.Empty<StreamDefinition>())
            {
                var streamItem = CreateSettingsChild(requestContext, mainDefinition, ItemTypes.Stream, stream.DisplayNameResolved, path, stream.Capabilities, driverSettings);
                streamItem.Properties = new[] { new Property(ConfigurationApiConstants.StreamReferenceId, stream.ReferenceId.ToString()) }.Concat(streamItem.Properties).ToArray();
                children.Add(streamItem);
            }

            return new ConfigurationItem
            {
                ItemType = itemType,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.ResourceManager.GetString("ItemType" + itemType),
                Path = path,
                ParentPath = parentPath.Text,
                Properties = new Property[0],
                MethodIds = new string[0],
                Children = children.ToArray(),
                ChildrenFilled = true,
            };
        }

        private static ConfigurationItem CreateSettingsChild(IGeminiRequestContext requestContext, MainDefinition mainDefinition, string itemType, string displayName, string path, CapabilitiesCollection capabilities, DriverSettings driverSettings)
        {
            int orderId = 1;
            var properties = new List<Property>();
            foreach (CapabilityDefinition capability in capabilities)
            {
                properties.AddRange(HandleCapability(requestContext, mainDefinition, capability, driverSettings, ref orderId));
            }

            return new ConfigurationItem
            {
                ItemType = itemType,
                ItemCategory = ItemCategories.ChildItem,
                DisplayName = displayName,
                Path = path,
                ParentPath = path,
                Properties = properties.ToArray(),
                MethodIds = new string[0],
                Children = new ConfigurationItem[0],
                ChildrenFilled = true,
            };
        }

        /// <summary>
        /// The property of a capability (none for a missing or hidden capability, or one whose type has no active content),
        /// with the setting's value or, where the settings lack it, the type's default; orderId gives its sort key.
        /// </summary>
        internal static IEnumerable<Property> HandleCapability(IGeminiRequestContext requestContext, MainDefinition mainDefinition, CapabilityDefinition capability, DriverSettings settings, ref int orderId)
        {
            var type = capability?.TypeDefinition;
            var content = type?.GetActiveTypeContent();
            if (content == null || !type.Visible)
            {
                return new Property[0];
            }

            var property = new Property(PropertyKey(capability.Hwid.Text, capability.Name, type.ReferenceId), type.DisplayNameResolved, settings.Get(capability.Hwid.Text, capability.Name) ?? content.DefaultValue)
            {
                IsSettable = !type.IsReadOnly || ShouldOverrideReadOnlyFlag(mainDefinition, type.ReferenceId),
                SortKey = orderId++,
                ValueType = ValueTypes.StringType,
            };
            var data = content.AsData;
            if (content.IsEnumeration)
            {
                property.ValueType = ValueTypes.EnumType;
                property.ValueTypeInfos = content.AsEnumeration.Values.Select(v => new ValueTypeInfo { Name = v.DisplayNameResolved, Value = v.Name }).ToArray();
            }
            else if (data?.DataType == datatype.@bool)
            {
                property.ValueType = ValueTypes.TickType;
                property.ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos();
            }
            else if (data?.DataType == datatype.@int)
            {
                property.ValueType = ValueTypes.IntType;
                property.ValueTypeInfos = PropertyTypesHelper.GetIntegerRange(data.Base.minvalue?.DecodeTypedInt32() ?? int.MinValue, data.Base.maxvalue?.DecodeTypedInt32() ?? int.MaxValue);
            }
            else if (data?.DataType == datatype.@double)
            {
                property.ValueType = ValueTypes.DoubleType;
                property.ValueTypeInfos = PropertyTypesHelper.GetDoubleRange(data.Base.minvalue?.DecodeTypedDouble() ?? double.MinValue, data.Base.maxvalue?.DecodeTypedDouble() ?? double.MaxValue);
            }

            return new[] { property };
        }

        /// <summary>
        /// Whether a read-only setting may still change: the PTZ connection settings (enabled, device id, COM port, protocol)
        /// of a PTZ-enabled video server, which the hardware's PTZ settings set for each camera (the same four settings that
        /// UpdateConfigSettings carries over for such a server). ASSUMPTION: no other rule stands in the tree.
        /// </summary>
        internal static bool ShouldOverrideReadOnlyFlag(MainDefinition mergedDefinition, Guid typeReferenceId)
        {
            return mergedDefinition.HardwareDefinition.IsPtzEnabledVideoServer()
                && new[] { TypeReferenceIds.PtzEnabled, TypeReferenceIds.PtzDeviceId, TypeReferenceIds.PtzComPort, TypeReferenceIds.PtzProtocol }.Contains(typeReferenceId);
        }
    }
}
