using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Base for message data.
    /// </summary>
    public abstract class MessageData
    {
        /// <summary>
        /// The MessageDataItems of the message.
        /// </summary>
        public abstract IEnumerable<MessageDataItem> BaseItems { get; }
        
        /// <summary>
        /// The type of the message.
        /// </summary>
        public string MessageTypeName { get; private set; }
       
        protected MessageData(
            string messageTypeName)
        {
            this.MessageTypeName = messageTypeName;
        }

        /// <summary>
        /// Tries to parse and hydrate the string and sets it as the value in the MessageDataItem with the specified key.
        /// </summary>
        /// <remarks>
        /// The call can fail if the specified key does not exist in the data items of this data,
        /// if the string is not valid for the specified key or if the value has already been set for the specified key.
        /// </remarks>
        /// <param name="key">The key of the MessageDataItem to set.</param>
        /// <param name="value">The string to hydrate.</param>
        /// <returns>True if a useful value could be hydrated and set on the data item, otherwise false.</returns>
        public virtual bool TrySetDataItem(
            string key,
            string value)
        {
            // The first item whose key matches wins; with duplicate keys the later items are never
            // set.
            foreach (MessageDataItem mdi in this.BaseItems)
            {
                // Keys are compared without regard to case using the invariant culture, so
                // "configid" matches "ConfigID"; a null key throws NullReferenceException.
                if (mdi.Key.ToLower(CultureInfo.InvariantCulture) == key.ToLower(CultureInfo.InvariantCulture))
                {
                    return mdi.TrySetValue(value);
                }
            }
            // An unknown key gives false and leaves every item unchanged.
            return false;
        }

        /// <summary>
        /// Gets whether all the MessageDataItems have been assigned a value.
        /// </summary>
        public virtual bool AllDataItemsTouched
        {
            get
            {
                foreach (MessageDataItem mdi in BaseItems)
                {
                    // Any item still holding its constructor value makes the data incomplete; with
                    // no items at all this returns true.
                    if (mdi.IsValueFromConstructor)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
