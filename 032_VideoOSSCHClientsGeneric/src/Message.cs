/*
 * Models a message as a type name, an ID, a creation time and a set of key/value items.
 * MessageDataDict stores the items by key. MessageData refuses null or empty keys and values, so
 * every stored item has both.
 */
using System;
using System.Collections.Generic;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.Generic.Old;
using VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
    public class Message
    {

        public int ID { get; private set; }
        public string MessageTypeName { get; private set; }
        public DateTime Created { get; private set; }
        public MessageDataDict Data { get; private set; }

        /// <summary>
        /// Rejects a null or empty type name. The data dictionary always starts empty.
        /// </summary>
        internal Message(int id, string messageTypeName, DateTime created)
        {
            if (String.IsNullOrEmpty(messageTypeName))
            {
                throw new VideoOS.SCH.Base.ServiceChannelException("A null or empty parameter is not allowed in a Message constructor.");
            }
            ID = id;
            MessageTypeName = messageTypeName;
            Created = created;
            Data = new MessageDataDict();
        }

        /// <summary>
        /// Public construction always gives ID -1 and the current UTC time. Other IDs and times
        /// come only through the internal constructor.
        /// </summary>
        public Message(string messageTypeName) : this(-1, messageTypeName, DateTime.UtcNow) { }

    }

    public class MessageDataDict : IEnumerable<MessageData>
    {
        private Dictionary<string, MessageData> _dataDict;

        internal MessageDataDict()
        {
            _dataDict = new Dictionary<string, MessageData>();
        }

        /// <summary>
        /// Throws on a duplicate key, as Dictionary.Add does. It also throws, through MessageData,
        /// on a null or empty key or value.
        /// </summary>
        public void Add(string key, string value)
        {
            _dataDict.Add(key, new MessageData(key, value));
        }

        public bool Remove(string key)
        {
            return _dataDict.Remove(key);
        }

        public void Clear()
        {
            _dataDict.Clear();
        }

        /// <summary>
        /// Read-only; a missing key throws KeyNotFoundException, so check ContainsKey first.
        /// </summary>
        public MessageData this[string key]
        {
            get
            {
                return _dataDict[key];
            }
        }

        public bool ContainsKey(string key)
        {
            return _dataDict.ContainsKey(key);
        }

        public int Count
        {
            get
            {
                return _dataDict.Count;
            }
        }

        /// <summary>
        /// Enumerates the stored items, not the keys, in the dictionary's own order.
        /// </summary>
        public IEnumerator<MessageData> GetEnumerator()
        {
            return _dataDict.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _dataDict.Values.GetEnumerator();
        }
    }

    public class MessageData
    {
        public string Key { get; private set; }
        public string Value { get; private set; }

        public MessageData(string key, string value)
        {
            if ((String.IsNullOrEmpty(key)) || (String.IsNullOrEmpty(value)))
            {
                throw new VideoOS.SCH.Base.ServiceChannelException("A null or empty parameter is not allowed in a MessageData constructor.");
            }
            Key = key;
            Value = value;
        }
    }
}
