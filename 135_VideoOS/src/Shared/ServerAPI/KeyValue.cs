/*
 * Holds a string key and its string value, copied from an IKeyValue or set after the parameterless
 * constructor.
 */
using System.Xml.Serialization;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// A key and its value
    /// </summary>
    public class KeyValue
    {
        #region Wrapped properties
        /// <summary>
        /// The key for the value
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// The value
        /// </summary>
        public string Value { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyValue"/> class.
        /// </summary>
        /// <param name="keyValue">The key value.</param>
        public KeyValue(IKeyValue keyValue)
        {
            // Copies both strings once, so later changes to the source are not seen. A null
            // argument throws here.
            Key = keyValue.Key;
            Value = keyValue.Value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyValue"/> class.
        /// </summary>
        public KeyValue()
        {
        }
    }
}
