using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VideoOS.Management.Common
{
    internal static class NestedPropertyHelper
    {
        /// <summary>
        /// Matches "$(" name ")" where the name starts with a non-space character. For example,
        /// "$(Foo)" captures Foo.
        /// </summary>
        private const string NestedPropertyRegularExpression = @"^\$\((?<PropertyName>\S.*)\)$";
        private const string PropertyNameRegularExpression = @"^(?<PropertyName>\S.*)$";

        /// <summary>
        /// Convert a property name to one that describes a nested property
        /// </summary>
        /// <param name="propertyName">property name to convert</param>
        /// <returns>the nested property name</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentException"/>
        public static string FormatNestedPropertyName(string propertyName)
        {
            if (propertyName == null)
                throw new ArgumentNullException("propertyName");
            if (string.IsNullOrWhiteSpace(propertyName))
                throw new ArgumentException("Argument 'propertyName' cannot be empty", "propertyName");
            // The pattern requires the first character to be non-whitespace. Combined with the
            // trailing check below, the name cannot have leading or trailing spaces.
            if (!Regex.IsMatch(propertyName, PropertyNameRegularExpression, RegexOptions.Compiled))
                throw new ArgumentException("Argument 'propertyName' cannot is not valid", "propertyName");

            if (char.IsWhiteSpace(propertyName, propertyName.Length - 1))
                throw new ArgumentException("Argument 'propertyName' cannot end with a white-space char", "propertyName");

            // A leading '$' is refused so that a formatted name is never wrapped twice or confused
            // with an already nested name.
            if (propertyName.StartsWith("$", StringComparison.Ordinal))
                throw new ArgumentException("Argument 'propertyName' cannot start with a '$'", "propertyName");

            // For example, "Foo" becomes "$(Foo)".
            return string.Format(CultureInfo.InvariantCulture, "$({0})", propertyName);
        }

        /// <summary>
        /// Get the property name from a nested property name.
        /// </summary>
        /// <param name="formattedPropertyName">the nested property name</param>
        /// <param name="propertyName">out parameter for the nested property's property name.</param>
        /// <returns><c>true</c> if the property name was nested, otherwise <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentException"/>
        public static bool TryGetNestedPropertyName(string formattedPropertyName, out string propertyName)
        {
            if (formattedPropertyName == null)
                throw new ArgumentNullException("formattedPropertyName");
            if (string.IsNullOrWhiteSpace(formattedPropertyName))
                throw new ArgumentException("Argument 'formattedPropertyName' cannot be empty", "formattedPropertyName");

            // propertyName stays null whenever the method returns false.
            propertyName = null;
            var match = Regex.Match(formattedPropertyName, NestedPropertyRegularExpression, RegexOptions.Compiled);
            if (match.Success)
            {
                // Inner text may contain trailing spaces or parentheses. For example, "$(a))"
                // yields "a)".
                propertyName = match.Groups["PropertyName"].Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines if a property name is formatted as a nested property name.
        /// </summary>
        /// <param name="propertyName">the property name to test.</param>
        /// <returns><c>true</c> if the property name is a nested property name, otherwise <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentException"/>
        public static bool IsNestedPropertyName(string propertyName)
        {
            if (propertyName == null)
                throw new ArgumentNullException("propertyName");
            if (string.IsNullOrWhiteSpace(propertyName))
                throw new ArgumentException("Argument 'propertyName' cannot be empty", "propertyName");

            return Regex.IsMatch(propertyName, NestedPropertyRegularExpression, RegexOptions.Compiled);
        }
    }
}
