using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.SCH.Base
{
    /// <summary>
    /// Helpers for checking enum values and parsing enum names, case-insensitively.
    /// </summary>
    public class EnumUtil
    {
        /// <summary>
        /// Passed enum type is a flag enum or not
        /// </summary>
        /// <param name="enumType"></param>
        /// <returns></returns>
        public static bool IsFlagEnum(Type enumType)
        {
            if (!enumType.IsEnum)
                return false;

            foreach (Object o in enumType.GetCustomAttributes(true))
            {
                // The attribute is found by comparing its type name as text rather than by type.
                if (o.ToString() == "System.FlagsAttribute")
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Check if 'valueToValidate' is consistant with the flag definitions
        /// </summary>
        /// <param name="valueToValidate"></param>
        /// <returns>True - if valid, False - if not</returns>
        public static bool IsValidFlagEnum(Enum valueToValidate)
        {
            int valueToValidateInt = 0;
            int allValuesInt = 0;

            Array allValues = Enum.GetValues(valueToValidate.GetType());   //Count all bits in flags
            // Only enums backed by int are checked; all other underlying types return false.
            if (Enum.GetUnderlyingType(valueToValidate.GetType()) != typeof(int))
                return false;

            foreach (int i in allValues)
            {
                allValuesInt |= i;
            }

            int mask = ~(allValuesInt);

            //Check if there're some unsupported values
            if ((Convert.ToInt32(valueToValidate) & (mask)) > 0)
                return false;

            return true;
        }

        /// <summary>
        /// Check if enum is ok
        /// Only works for "normal" enums - for flag (using & for example) use IsValidFlagEnum
        /// </summary>
        /// <param name="valueToValidate"></param>
        /// <returns></returns>
        public static bool IsValidEnum(Enum valueToValidate)
        {
            if (IsFlagEnum(valueToValidate.GetType()))
            {
                return IsValidFlagEnum(valueToValidate);
            }
            else
            {
                // A non-flag value is valid only when it equals a defined member exactly.
                if (Enum.GetName(valueToValidate.GetType(), valueToValidate) == null)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Private utility function.
        /// </summary>
        /// <param name="stringList"></param>
        /// <returns></returns>
        private static List<string> TrimAll(List<string> stringList)
        {
            List<string> outputStringList = new List<string>();
            foreach (string s in stringList)
            {
                outputStringList.Add(s.Trim());
            }
            return outputStringList;
        }

        /// <summary>
        /// Tries to convert a comma separated string (with enum names) into an enum.
        /// The desired enum type is 'enumType'.
        /// Example: XElement.AttributeAsEnum<TEnumType>(string AttributeName, TEnumType DefaultValue));
        /// </summary>
        /// <param name="enumType">Enum Type, i.e. XXX with class XXX{A, B, C} }</param>
        /// <param name="enumCSVList">
        /// The string to parse the enum from, i.e. "A, B"
        /// Multiple names are allowed as long as the enum is based on [Flags] attribute,
        /// i.e. [Flags] enum XXX {A=1, B=2, C=4, AandB=1+2}. Now you can use enumCSVList
        /// like this "A, B"
        /// </param>
        /// <param name="enumerator">On return it'll contain the converted enum value.</param>
        /// <returns>true if success, false otherwise</returns>
        public static bool TryParseEnum(Type enumType, string enumCSVList, out Enum enumerator)
        {
            // Misuse throws, but unknown names and empty input return false with a null result.
            if (!enumType.IsEnum)
                throw (new Exception("Input parameter 'enumType' does not represent an enum."));

            if (enumCSVList == null || enumCSVList.Length == 0)
            {
                enumerator = null;
                return false;
            }

            List<string> enumNamesDefined = new List<string>(Enum.GetNames(enumType));

            List<string> enumNames = new List<string>(enumCSVList.Split(new Char[] { ',' }));
            enumNames = EnumUtil.TrimAll(enumNames);        // Trim the input strings
            // A comma list on a non-flag enum throws instead of returning false.
            if (enumNames.Count > 1 && !IsFlagEnum(enumType))
                throw (new Exception("Multiple values in 'enumCSVList' requires that enumType has the FlagsAttribute."));

            foreach (string enumName in enumNames)
            {
                // Names are compared ignoring case, matching the ignoreCase flag used in
                // Enum.Parse below.
                if (!enumNamesDefined.Contains(enumName, StringComparer.OrdinalIgnoreCase))
                {
                    enumerator = null;
                    return false;
                }
            }

            enumerator = (Enum)Enum.Parse(enumType, string.Join(", ", enumNames.ToArray()), true);
            return true;
        }

        /// <summary>
        /// Checks whether the specified enumType defines an enum name with the specified value.
        /// </summary>
        /// <param name="enumType"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsDefined(Type enumType, string value)
        {
            // The value is compared only against names, ignoring case; numeric text is never
            // accepted.
            if (!enumType.IsEnum)
                throw (new Exception("Input parameter 'enumType' does not represent an enum."));

            var enumNamesDefined = new List<string>(Enum.GetNames(enumType));
            if (enumNamesDefined.Contains(value, StringComparer.OrdinalIgnoreCase))
                return true;
            else
                return false;
        }
    }
}
