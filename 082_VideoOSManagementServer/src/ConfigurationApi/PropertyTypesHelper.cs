using System;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Property values and value type infos in the invariant form that clients read in every locale: times as
    /// UTC round-trip text, flags as "True"/"False", ranges as "MinValue"/"MaxValue" infos.
    /// </summary>
    internal static class PropertyTypesHelper
    {
        public static string GetValue(this object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case DateTime time:
                    return time.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture);
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        public static ValueTypeInfo[] GetBoolValueTypeInfos()
        {
            return new[]
            {
                new ValueTypeInfo { Name = bool.TrueString, Value = bool.TrueString },
                new ValueTypeInfo { Name = bool.FalseString, Value = bool.FalseString },
            };
        }

        /// <summary>
        /// The members of an enumeration, in declaration order, each by its name.
        /// </summary>
        public static ValueTypeInfo[] GetPropertyValueInfoItems(this Type enumType)
        {
            return Enum.GetNames(enumType).Select(name => new ValueTypeInfo { Name = name, Value = name }).ToArray();
        }

        public static ValueTypeInfo[] GetMinMaxRange(string minimum, string maximum)
        {
            return new[]
            {
                new ValueTypeInfo { Name = "MinValue", Value = minimum },
                new ValueTypeInfo { Name = "MaxValue", Value = maximum },
            };
        }

        public static ValueTypeInfo[] GetIntegerRange(long minimum, long maximum)
        {
            return GetMinMaxRange(GetValue(minimum), GetValue(maximum));
        }

        public static ValueTypeInfo[] GetDoubleRange(double minimum, double maximum)
        {
            return GetMinMaxRange(GetValue(minimum), GetValue(maximum));
        }
    }

    /// <summary>
    /// The names of an integer range's value type infos.
    /// </summary>
    internal static class ConfigurationIntValueTypeInfos
    {
        public const string MinValue = "MinValue";
        public const string MaxValue = "MaxValue";
    }

    /// <summary>
    /// The translation ids of the recording server multicast properties (the names of their resources).
    /// </summary>
    internal static class ConfigurationPropertyTranslationIds
    {
        public const string PropertyRecordingServerMulticastIPAddressStart = "PropertyRecordingServerMulticastIPAddressStart";
        public const string PropertyRecordingServerMulticastIPAddressEnd = "PropertyRecordingServerMulticastIPAddressEnd";
        public const string PropertyRecordingServerMulticastPortRangeStart = "PropertyRecordingServerMulticastPortRangeStart";
        public const string PropertyRecordingServerMulticastPortRangeEnd = "PropertyRecordingServerMulticastPortRangeEnd";
        public const string PropertyRecordingServerMulticastMTU = "PropertyRecordingServerMulticastMTU";
        public const string PropertyRecordingServerMulticastMTUTooltip = "PropertyRecordingServerMulticastMTUTooltip";
        public const string PropertyRecordingServerMulticastTTL = "PropertyRecordingServerMulticastTTL";
        public const string PropertyRecordingServerMulticastTTLTooltip = "PropertyRecordingServerMulticastTTLTooltip";
    }
}
