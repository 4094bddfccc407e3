using System;
using VideoOS.SCH.Base;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// Base for all item classes that are of type <c>Guid</c>.
    /// </summary>
    public abstract class MessageDataItemGuid : MessageDataItem
    {
        /// <summary>
        /// Used as the default value for <value>Value</value>.
        /// This is a constant.
        /// </summary>
        public static Guid DefaultValue { get { return Guid.Empty; } }

        /// <summary>
        /// Constructor with key and Value passed in.
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="value"></param>
        public MessageDataItemGuid(string keyName, Guid value) :
            base(keyName, DeHydrateValue(value))
        {
        }

        /// <summary>
        /// new Guid throws on a string it cannot parse; the Value getter depends on base.Value
        /// always being a Guid string written by DeHydrateValue.
        /// </summary>
        static Guid HydrateValue(string value)
        {
            return new Guid(value);
        }

        /// <summary>
        /// Protocol 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string DeHydrateValue(Guid value)
        {
            // Guid.ToString() gives the default "D" format, 32 hex digits in hyphenated groups.
            return value.ToString();
        }

        /// <summary>
        /// A strongly typed exposure of this message item data property.
        /// </summary>
        public Guid Value
        {
            get
            {
                return HydrateValue(base.Value);
            }

            set
            {
                base.Value = DeHydrateValue(value);
            }
        }

        /// <summary>
        /// Utility function to create a <c>Guid</c> object from a string.
        /// </summary>
        /// <param name="value">The string containing the value to convert.</param>
        /// <param name="configID">On return this parameter will contain the converted value if conversion was successful,
        /// OR it contains a default value of <c>Guid.Empty</c> if the conversion failed.</param>
        /// <returns>True if the string could be converted, false otherwise.</returns>
        /// <seealso cref="Guid"/>
        public static bool TryCreateValue(string value, out Guid configID)
        {
            // configID is filled by the try-parse and then set again by parsing the same string a
            // second time with the same outcome.
            if (GuidUtil.GuidTryParse(value, out configID))
            {
                configID = HydrateValue(value);

                return true;
            }

            // On failure the out value is reset to Guid.Empty so the caller never gets a partly
            // parsed value.
            configID = Guid.Empty;

            return false;
        }

        /// <summary>
        /// This method will try to set the value of an instance of this class from a string.
        /// </summary>
        /// <param name="value">The string to set from.</param>
        /// <returns>true if the object's value was successfully set, false otherwise.</returns>
        public override bool TrySetValue(string value)
        {
            Guid convertedValue;
            // The Value setter runs only after a successful parse, so a bad string leaves the
            // stored value as it was.
            if (TryCreateValue(value, out convertedValue))
            {
                Value = convertedValue;
                return true;
            }
            return false;
        }
    }
}
