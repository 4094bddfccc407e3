/*
 * Accepts a value when its ToString text parses with DateTime.TryParse under the invariant
 * culture, adjusted to UTC. Null passes unless IsRequired is set. The static Parse uses the same
 * settings, so text that IsValid accepts also parses there.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class Iso8601Datetime : ValidationAttribute {
        public bool IsRequired { get; set; }

        public override bool IsValid(object value) {
            return value == null ? !IsRequired : IsValid(value.ToString());
        }

        public override string FormatErrorMessage(string name) {
            return "Is not a datetime in the expected ISO8601 format.";
        }

        public static bool IsValid(string x) {
            return DateTime.TryParse(x, CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.AdjustToUniversal, out DateTime _);
        }

        public static DateTime Parse(string x) {
            return DateTime.Parse(x, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }
    }
}
