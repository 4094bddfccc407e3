/*
 * Checks a frame-rate value by parsing it as a plain decimal and then inspecting the
 * invariant-culture string form of the parsed number. There is no item type, so GetItemType
 * returns null.
 */
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    /// <summary>
    /// Validates if the value is valid decimal number with up to two digits after decimal point
    /// </summary>
    internal class FramerateValueValidator : IValueValidator
    {
        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType = null, IDictionary<string, RuleParameter> parameters = null)
        {
            // AllowDecimalPoint alone rejects signs, exponents, thousands separators and
            // surrounding whitespace, so "-5", "1e3" and " 5" all fail.
            if (!double.TryParse(value.ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var number))
                return false;

            // Digits are counted on the re-formatted number, so trailing zeros drop out first:
            // "12.500" becomes 12.5 and passes, "12.345" keeps three digits and fails, and "25"
            // has no fraction part and passes.
            var numberAsString = number.ToString(CultureInfo.InvariantCulture).Split('.');
            return numberAsString.Length == 1 || (numberAsString.Length == 2 && numberAsString[1].Length <= 2);
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            return null;
        }
    }
}
