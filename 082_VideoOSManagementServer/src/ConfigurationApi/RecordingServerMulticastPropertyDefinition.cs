/*
 * Builds the property descriptors for the recording server multicast item and defines the keys the
 * configuration API uses to read submitted values back. Each factory sets the key and value, value
 * type, settable flag, display name and translation id. The IP and port properties also attach
 * min/max hints that mirror the server-side checks in ValidateItemInternal. MTU and TTL carry
 * tooltip translation ids instead of hints, although they are also range-checked when an item is
 * validated. ServerValidation is set to false on every property built here.
 */
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using System.Globalization;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class RecordingServerMulticastPropertyDefinition
    {
        /// <summary>
        /// These keys both name the properties sent to clients and look them up in submitted items.
        /// Changing one changes the key clients must send.
        /// </summary>
        public const string IPAddressStartKey = "IPAddressStart";
        public const string IPAddressEndKey = "IPAddressEnd";
        public const string PortRangeStartKey = "PortRangeStart";
        public const string PortRangeEndKey = "PortRangeEnd";        
        public const string MTUKey = "MTU";
        public const string TTLKey = "TTL";
        
        /// <summary>
        /// String-typed because the value may be an IPv4 or an IPv6 address. It carries two
        /// MinValue and two MaxValue entries, one pair per family, listed as both minimums followed
        /// by both maximums.
        /// </summary>
        public static Property IPAddressStartProperty(string IPAddressStart)
        {
            Property property = new Property(IPAddressStartKey, IPAddressStart);
            property.ValueType = ValueTypes.StringType;
            property.IsSettable = true;
            property.DisplayName = ConfigurationApiResources.PropertyRecordingServerMulticastIPAddressStart;
            property.ItemReference = false;
            property.ServerValidation = false;
            property.TranslationId = ConfigurationPropertyTranslationIds.PropertyRecordingServerMulticastIPAddressStart;
            // The bounds come from the same defaults IsAddressWithinRange checks against, so the
            // hints match server-side validation.
            ValueTypeInfo ipv4MinValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MinValue, Value = Management.Common.DefaultValues.RecordingServerMulticast.IPv4MulticastAllowedRangeStart.ToString()};
            ValueTypeInfo ipv6MinValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MinValue, Value = Management.Common.DefaultValues.RecordingServerMulticast.IPv6MulticastAllowedRangeStart.ToString()};
            ValueTypeInfo ipv4MaxValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MaxValue, Value = Management.Common.DefaultValues.RecordingServerMulticast.IPv4MulticastAllowedRangeEnd.ToString()};
            ValueTypeInfo ipv6MaxValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MaxValue, Value = Management.Common.DefaultValues.RecordingServerMulticast.IPv6MulticastAllowedRangeEnd.ToString()};
            property.ValueTypeInfos = new[] { ipv4MinValueInfo, ipv6MinValueInfo, ipv4MaxValueInfo, ipv6MaxValueInfo };
            return property;
        }

        /// <summary>
        /// Built like the start address property with the end key. The checks that end is not
        /// before start and is in the same family happen only in ValidateItemInternal.
        /// </summary>
        public static Property IPAddressEndProperty(string IPAddressEnd)
        {
            Property property = new Property(IPAddressEndKey, IPAddressEnd);
            property.ValueType = ValueTypes.StringType;
            property.IsSettable = true;
            property.DisplayName = ConfigurationApiResources.PropertyRecordingServerMulticastIPAddressEnd;
            property.ItemReference = false;
            property.ServerValidation = false;
            property.TranslationId = ConfigurationPropertyTranslationIds.PropertyRecordingServerMulticastIPAddressEnd;
            ValueTypeInfo ipv4MinValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MinValue, Value = Management.Common.DefaultValues.RecordingServerMulticast.IPv4MulticastAllowedRangeStart.ToString()};
            ValueTypeInfo ipv6MinValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MinValue, Value = Management.Common.DefaultValues.RecordingServerMulticast.IPv6MulticastAllowedRangeStart.ToString()};
            ValueTypeInfo ipv4MaxValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MaxValue, Value = Management.Common.DefaultValues.RecordingServerMulticast.IPv4MulticastAllowedRangeEnd.ToString()};
            ValueTypeInfo ipv6MaxValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MaxValue, Value = Management.Common.DefaultValues.RecordingServerMulticast.IPv6MulticastAllowedRangeEnd.ToString()};
            property.ValueTypeInfos = new[] { ipv4MinValueInfo, ipv6MinValueInfo, ipv4MaxValueInfo, ipv6MaxValueInfo };                
            return property;
        }

        /// <summary>
        /// Integer-typed with hints 1..65535, the same inclusive range ValidateItemInternal
        /// enforces for ports.
        /// </summary>
        public static Property PortRangeStartProperty(string portRangeStart)
        {
            Property property = new Property(PortRangeStartKey, portRangeStart);
            property.ValueType = ValueTypes.IntType;
            property.IsSettable = true;
            property.DisplayName = ConfigurationApiResources.PropertyRecordingServerMulticastPortRangeStart;
            property.ItemReference = false;
            property.ServerValidation = false;
            property.TranslationId = ConfigurationPropertyTranslationIds.PropertyRecordingServerMulticastPortRangeStart;
            // Invariant culture keeps the hint text as plain digits, e.g. "65535", on any server
            // locale.
            ValueTypeInfo minValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MinValue, Value = 1.ToString(CultureInfo.InvariantCulture)};
            ValueTypeInfo maxValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MaxValue, Value = 65535.ToString(CultureInfo.InvariantCulture)};
            property.ValueTypeInfos = new[] { minValueInfo, maxValueInfo };
            return property;
        }

        /// <summary>
        /// Same hints as the start port. The start ≤ end rule is enforced only in
        /// ValidateItemInternal.
        /// </summary>
        public static Property PortRangeEndProperty(string portRangeEnd)
        {
            Property property = new Property(PortRangeEndKey, portRangeEnd);
            property.ValueType = ValueTypes.IntType;
            property.IsSettable = true;
            property.DisplayName = ConfigurationApiResources.PropertyRecordingServerMulticastPortRangeEnd;
            property.ItemReference = false;
            property.ServerValidation = false;
            property.TranslationId = ConfigurationPropertyTranslationIds.PropertyRecordingServerMulticastPortRangeEnd;
            ValueTypeInfo minValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MinValue, Value = 1.ToString(CultureInfo.InvariantCulture)};
            ValueTypeInfo maxValueInfo = new ValueTypeInfo(){Name = ConfigurationIntValueTypeInfos.MaxValue, Value = 65535.ToString(CultureInfo.InvariantCulture)};
            property.ValueTypeInfos = new[] { minValueInfo, maxValueInfo };
            return property;
        }

        /// <summary>
        /// The parameter carries the stored MTU text. The property is string-typed with no min/max
        /// hints, yet ValidateItemInternal requires an integer from 100 to 65535.
        /// </summary>
        public static Property MTUProperty(string recorderAddress)
        {
            Property property = new Property(MTUKey, recorderAddress);
            property.ValueType = ValueTypes.StringType;
            property.IsSettable = true;
            property.DisplayName = ConfigurationApiResources.PropertyRecordingServerMulticastMTU;
            property.ItemReference = false;
            property.ServerValidation = false;
            property.TranslationId = ConfigurationPropertyTranslationIds.PropertyRecordingServerMulticastMTU;
            property.ToolTipTranslationId = ConfigurationPropertyTranslationIds.PropertyRecordingServerMulticastMTUTooltip;

            return property;
        }

        /// <summary>
        /// The parameter carries the stored TTL text. Like MTU, it is string-typed without hints,
        /// while ValidateItemInternal requires an integer from 0 to 255.
        /// </summary>
        public static Property TTLProperty(string recorderAddress)
        {
            Property property = new Property(TTLKey, recorderAddress);
            property.ValueType = ValueTypes.StringType;
            property.IsSettable = true;
            property.DisplayName = ConfigurationApiResources.PropertyRecordingServerMulticastTTL;
            property.ItemReference = false;
            property.ServerValidation = false;
            property.TranslationId = ConfigurationPropertyTranslationIds.PropertyRecordingServerMulticastTTL;
            property.ToolTipTranslationId = ConfigurationPropertyTranslationIds.PropertyRecordingServerMulticastTTLTooltip;
            return property;
        }
    }
}
