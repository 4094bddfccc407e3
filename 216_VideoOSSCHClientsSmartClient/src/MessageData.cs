using System;
using System.Collections.Generic;
using VideoOS.SCH.Base;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// Abstract base class for the message data part on the service channel.
    /// Use GetType() to determine inheriting class and typecast accordingly. 
    /// </summary>
    public abstract class MessageData
    {
        /// <summary>
        /// Specifies the MessageType Name (like a message type) for the message data part.  
        /// </summary>
        public string MessageTypeName { get; private set; }

        /// <summary>
        /// Base constructor for message data 
        /// </summary>
        /// <param name="messageTypeName">the MessageTypeName of the message data</param>
        protected MessageData(string messageTypeName)
        {
            // Stored as given with no check, unlike Message, which rejects an empty name.
            MessageTypeName = messageTypeName;
        }

        /// <summary>
        /// Sets a single MessageDataItem value of the contained data items
        /// </summary>
        /// <param name="key">MessageDataItem key</param>
        /// <param name="value">MessageDataItem value</param>
        /// <returns>true if succesful</returns>
        public virtual bool TrySetDataItem(string key, string value)
        {
            // Stops at the first item whose key matches, ignoring case, and returns that item's
            // own result; later items with the same key are never tried.
            foreach (MessageDataItem item in BaseItems)
            {
                // ToLower uses the current culture, so the match depends on culture; a null key
                // throws here.
                if (item.Key.ToLower() == key.ToLower())
                {
                    return item.TrySetValue(value);
                }
            }

            // An unknown key, or a message with no items, gives false.
            return false;
        }

        /// <summary>
        /// Property telling wether all MessageDataItem objects has been modified since construction
        /// (the data item value was created default upon construction)
        /// Use this function to check wether the MessageData part is fully user initialized and not containing values defaulted during construction
        /// </summary>
        public virtual bool AllDataItemsTouched
        {
            // With no items this returns true, because nothing is left untouched.
            get
            {
                // One item that still holds its constructor default is enough to make the result
                // false.
                foreach (MessageDataItem item in BaseItems)
                {
                    if (item.IsValueFromConstructor) // MessageDataItem was not set after constructor
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Custom enumerator for BaseItems returning MessageDataItem object directly
        /// Specificly usefull for enumeration in loops
        /// </summary>
        public abstract IEnumerable<MessageDataItem> BaseItems { get; }
    }




    /// <summary>
    /// Message data part of a 'ConfigItemChanged' message
    /// upon receiving, get it and typecast to this type by: "(MessageDataConfigItemChanged) message.Data"
    /// </summary>
    public class MessageDataConfigItemChanged : MessageData
    {
        /// <summary>
        /// MessageDataItem specifying ConfigID (unique identification of service installed on an origin server)
        /// </summary>
        public MessageDataItemConfigID ConfigID { get; private set; }

        /// <summary>
        /// MessageDataItem specifying what change op happened (like: ConfigItemChanged, ConfigItemAdded, ConfigItemRemoved,...)
        /// See ConfigChangeEnum for possible values.
        /// </summary>
        public MessageDataItemConfigChange ConfigChange { get; private set; }

        /// <summary>
        /// Internal contructor for concrete type. See Messages.xml for more info about usage.
        /// </summary>
        /// <param name="messageTypeName">message type name to use for this type of message</param>
        internal MessageDataConfigItemChanged(string messageTypeName)
            : base(messageTypeName)
        {
            // Both items start with their constructor defaults, so AllDataItemsTouched is false
            // until each one is set.
            ConfigID = new MessageDataItemConfigID();
            ConfigChange = new MessageDataItemConfigChange();
        }

        /// <summary>
        /// Custom enumerator for BaseItems returning MessageDataItem object directly
        /// Specificly usefull for enumeration in loops
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // The yield order fixes the order in which TrySetDataItem and AllDataItemsTouched
                // visit the items.
                yield return ConfigID;
                yield return ConfigChange;
            }
        }
    }
}
