using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Base class for implementing a message data item.
    /// </summary>
    public abstract class MessageDataItem
    {
        /// <summary>
        /// Get key of this item. The key is used to link match expression (see <see cref="Expression"/>)
        /// to message data items.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Get/Set whether the <see cref="Value"/> was assigned from the class constructor.
        /// The parameter might be used to verify if data items were assigned appropriately
        /// when using the <see cref="MessageData.TrySetDataItem(string, string)"/> method.
        /// </summary>
        public virtual bool IsValueFromConstructor { get; internal set; }

        /// <summary>
        /// Implementations return false when the string cannot be parsed for this item's type;
        /// callers use that to reject bad data.
        /// </summary>
        public abstract bool TrySetValue(string value);

        private string _value;
        /// <summary>
        /// Get/Set the value.
        /// </summary>
        public virtual string Value
        {
            get { return _value; }
            // Any assignment, including one to the same value, marks the value as no longer coming
            // from the constructor.
            internal set { _value = value; IsValueFromConstructor = false; }
        }

        /// <summary>
        /// Constructor.
        /// Note: this method is called before the constructor of the derived class is called,
        /// thus removing the IsValueFromConstructor through the <see cref="IsValueFromConstructor"/>
        /// virtual property will have no effect.
        /// </summary>
        /// <param name="key">Key value.</param>
        /// <param name="value">Value to set.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public MessageDataItem(string key, string value)
        {
            // The key links expressions to items, so it must not be empty; the value may be null.
            if (string.IsNullOrEmpty(key))
                throw new ServiceChannelException("A null or empty parameter is not allowed in a MessageDataItem constructor.");
            Key = key;
            this.Value = value;
            // This is set after Value, whose setter clears the flag, so the flag ends up true
            // after construction.
            IsValueFromConstructor = true;
        }
    }
}
