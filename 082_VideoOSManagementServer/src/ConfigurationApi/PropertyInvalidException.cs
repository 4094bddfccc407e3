using System;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// A property of a configuration item with a value that is not valid; the REST API answers
    /// it with 400 and the message under the property's name.
    /// </summary>
    [Serializable]
    public class PropertyInvalidException : Exception
    {
        public PropertyInvalidException()
            : base("Invalid property")
        {
        }

        public PropertyInvalidException(string message)
            : base(message)
        {
        }

        public PropertyInvalidException(string message, string propertyName)
            : base(message)
        {
            PropertyName = propertyName;
        }

        public PropertyInvalidException(string message, string propertyName, Exception innerException)
            : base(message, innerException)
        {
            PropertyName = propertyName;
        }

        /// <summary>
        /// The key of the property, or null.
        /// </summary>
        public string PropertyName { get; }
    }
}
