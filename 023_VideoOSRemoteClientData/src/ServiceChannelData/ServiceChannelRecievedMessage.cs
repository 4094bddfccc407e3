/*
 * Holds one received message: its type name, its creation time and a Data map of string fields.
 * The name and time are fixed at construction, while Data is a get-only but mutable dictionary
 * that starts empty.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class ServiceChannelRecievedMessage
    {
        private string _messageTypeName;
        public string MessageTypeName
        {
            get { return _messageTypeName; }
        }

        private DateTime _created;
        public DateTime Created
        {
            get { return _created; }
        }

        /// <summary>
        /// Uses the default case-sensitive key comparison; Add on an existing key throws, while the
        /// indexer overwrites the value.
        /// </summary>
        private Dictionary<string, string> _data = new Dictionary<string, string>();
        public Dictionary<string, string> Data
        {
            get { return _data; }
        }

        public ServiceChannelRecievedMessage(string messageName, DateTime created)
        {
            _messageTypeName = messageName;
            _created = created;
        }
    }
}
