/*
 * Inclusive upper-bound check for int members: with Value 100, 100 passes and 101 fails. Anything
 * that is not an int, including null, passes unless IsRequired is set.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class SmallerThan : ValidationAttribute {
        public bool IsRequired { get; set; }
        public int Value { get; set; }

        public override bool IsValid(object value) {
            if (value is int v) {
                return v <= Value;
            }
            else {
                return !IsRequired;
            }
        }

        public override string FormatErrorMessage(string name) {
            return $"Should be <= {Value}";
        }
    }
}
