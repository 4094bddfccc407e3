using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Guid attribute to validate required not empty guid data annotation
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RequiredNonemptyGuid : ValidationAttribute
    {
        /// <summary>
        /// Checks if the value is valid non empty Guid
        /// </summary>
        /// <param name="value">The value to validate</param>
        /// <returns>Boolean answer</returns>
        public override bool IsValid(object value)
        {
            // The cast assumes a Guid value; null or another type throws instead of failing
            // validation, so apply this only to Guid members.
            if (((Guid)value) == Guid.Empty)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the name of the default JSON date format handling.
        /// </summary>
        /// <returns>Name of the date format handling value.</returns>
        public static string ReferenceInvoker()
        {
            // Returns the enum member name, giving "IsoDateFormat".
            return DateFormatHandling.IsoDateFormat.ToString();
        }
    }
}
