using VideoOS.SCH.Base;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Base class for a memeber within a <c>MessageData</c>.  Derived classes include <c>MessageDataItemString</c>
    /// and <c>MessageDataItemGuid</c>.
    /// </summary>
    /// <seealso cref="MessageDataItemString" />
    /// <seealso cref="MessageDataGeneric" />
    public abstract class MessageDataItem
    {
        /// <summary>
        /// The key of a server message item.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// This is the single protocol-level string store; every typed subclass converts to and
        /// from it instead of keeping its own field.
        /// </summary>
        private string _value;
        /// <summary>
        /// True while the value is the one passed to the constructor; set to false
        /// whenever the value is changed afterwards.
        /// </summary>
        public virtual bool IsValueFromConstructor { get; internal set; }

        /// <summary value="MessageDataItemString">
        /// For <c>MessageDataItem</c>s that are of type <code>string</code>, this 
        /// property exposes the value of the element.  For elements containing other types of data,
        /// this property will be null.
        /// </summary>
        public virtual string Value
        {
            get
            {
                return _value;
            }
            // Every change after construction goes through this setter, which is why the flag
            // below can tell constructor values from later ones.
            internal set
            {
                _value = value;
                // Clearing the flag here means any later assignment, even one of an equal value,
                // counts as changed.
                IsValueFromConstructor = false;
            }
        }

        /// <summary>
        /// This abstract method will try to set the value of an instance of this class from a string.
        /// </summary>
        /// <param name="value">The string to set from.</param>
        /// <returns>true if the object's value was successfully set, false otherwise.</returns>
        public abstract bool TrySetValue(string value);

        /// <summary>
        /// This constructor is not part of the API and shouldn't be called by user code.
        /// It is for use by the generic client only.  It might be called by specialized clients
        /// derived from this interface, but should not be part of any API.
        /// </summary>
        /// <param name="key">If not properly set, an exception will be thrown.</param>
        /// <param name="value"></param>
        public MessageDataItem(string key, string value)
        {
            // An empty key is rejected as well as null, because the key is what names the item in
            // a message and in watch expressions.
            if (string.IsNullOrEmpty(key))
            {
                throw new ServiceChannelException(
                    "A null or empty parameter is not allowed in a MessageDataItem constructor.");
            }

            // Value goes through the property setter, which clears the flag, so the flag has to be
            // set back to true after it.
            Key = key;
            Value = value;
            // This must stay after the Value assignment above, or the setter would leave the flag
            // false.
            IsValueFromConstructor = true;               
        }
    }
}
