using System.Globalization;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    /// <summary>
    /// A single validation failure. PropertyName, when set, names the field the error belongs to.
    /// </summary>
    public class ValidationError
    {
        public string Message { get; }
        public string PropertyName { get; set; }
        
        /// <summary>
        /// Optional meta-data, representing a "valid" property, e.g. can be used report nearest option to resolve a error
        /// </summary>
        public Property ValidProperty { get; set; }

        public ValidationError(string message, params object[] args)
        {
            // The message is formatted with the invariant culture, so numbers and dates read the
            // same on any server locale. A message containing literal braces must escape them.
            Message = string.Format(CultureInfo.InvariantCulture, message, args);
        }

        /// <summary>
        /// Builds a new error whose message is "parent: child". PropertyName and ValidProperty come
        /// from the arguments, not from the inner error.
        /// </summary>
        internal static ValidationError WithPrefix(string parentMessage, ValidationError error, string propertyName = null, Property validProperty = null)
        {
            return new ValidationError("{0}: {1}", parentMessage, error.Message)
            {
                PropertyName = propertyName,
                ValidProperty = validProperty
            };
        }
    }
}
