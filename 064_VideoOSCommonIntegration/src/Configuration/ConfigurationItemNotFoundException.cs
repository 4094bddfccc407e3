/*
 * Builds the exception raised when a configuration item cannot be found. It has the standard
 * constructors plus static factories that build a message from the item's type name and,
 * optionally, an id or key. Each factory formats with the invariant culture and gets the type name
 * through GetTypeName, so a null type still yields a message.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Exception that is thrown when the configuration data is not found.
    /// </summary>
    [Serializable]
    public class ConfigurationItemNotFoundException : Exception
    {
        /// <summary>
        /// Composite format shared by the three CreateWithId overloads: slot 0 takes the type name
        /// and slot 1 the id, so a type named Camera with id 42 gives "No Camera instance found
        /// with the id 42".
        /// </summary>
        private const string NoInstanceFoundWithIdText = "No {0} instance found with the id {1}";

        /// <summary>
        /// Create an instance of the ConfigurationItemNotFoundException class.
        /// </summary>
        public ConfigurationItemNotFoundException()
        {
        }

        /// <summary>
        /// Create an instance of the ConfigurationItemNotFoundException class.
        /// </summary>
        public ConfigurationItemNotFoundException(string message) : base(message)
        {
        }

        /// <summary>
        /// Create an instance of the ConfigurationItemNotFoundException class.
        /// </summary>
        public ConfigurationItemNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Create an instance of the ConfigurationItemNotFoundException class.
        /// </summary>
        protected ConfigurationItemNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }



        /// <summary>
        /// Builds a message with no identifier; with a null type it reads "No &lt;Unknown&gt;
        /// instance found".
        /// </summary>
        public static ConfigurationItemNotFoundException Create(MemberInfo configurationItemType)
        {
            return new ConfigurationItemNotFoundException(string.Format(CultureInfo.InvariantCulture, "No {0} instance found",
                    GetTypeName(configurationItemType)));
        }

        /// <summary>
        /// The Guid is written in its default form, hyphenated hex digits, which culture does not
        /// change.
        /// </summary>
        public static ConfigurationItemNotFoundException CreateWithId(MemberInfo configurationItemType, Guid configurationItemId)
        {
            return new ConfigurationItemNotFoundException(string.Format(CultureInfo.InvariantCulture, NoInstanceFoundWithIdText,
                    GetTypeName(configurationItemType), configurationItemId));
        }

        /// <summary>
        /// Formatting with the invariant culture keeps the number's text independent of the
        /// machine's culture settings.
        /// </summary>
        public static ConfigurationItemNotFoundException CreateWithId(MemberInfo configurationItemType, int configurationItemId)
        {
            return new ConfigurationItemNotFoundException(string.Format(CultureInfo.InvariantCulture, NoInstanceFoundWithIdText,
                    GetTypeName(configurationItemType), configurationItemId));
        }

        /// <summary>
        /// A null id is inserted as empty text, so the message then ends in "with the id ".
        /// </summary>
        public static ConfigurationItemNotFoundException CreateWithId(MemberInfo configurationItemType, string configurationItemId)
        {
            return new ConfigurationItemNotFoundException(string.Format(CultureInfo.InvariantCulture, NoInstanceFoundWithIdText,
                   GetTypeName(configurationItemType), configurationItemId));
        }

        /// <summary>
        /// Has its own wording naming a key rather than an id; the key is inserted as given.
        /// </summary>
        public static ConfigurationItemNotFoundException CreateWithKey(MemberInfo configurationItemType, string key)
        {
            return new ConfigurationItemNotFoundException(string.Format(CultureInfo.InvariantCulture, "No {0} instance found with the key {1}",
                    GetTypeName(configurationItemType), key));
        }

        /// <summary>
        /// Falls back to "&lt;Unknown&gt;" both when the type is null and when its Name is null, so
        /// a factory never formats a null type name into the message.
        /// </summary>
        private static string GetTypeName(MemberInfo configurationItemType)
        {
            return configurationItemType?.Name ?? "<Unknown>";
        }
    }
}
