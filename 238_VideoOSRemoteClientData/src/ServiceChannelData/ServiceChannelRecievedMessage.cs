/*
 * Holds one received message: its type name and creation time, fixed at construction, plus a
 * string-to-string Data dictionary. The Data property is get-only, but the dictionary itself can
 * be changed, so callers fill it after the object is built. Adding a key that is already there
 * with Add throws.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class ServiceChannelRecievedMessage
    {
        private string _messageTypeName;
        private DateTime _created;
        private Dictionary<string, string> _data = new Dictionary<string, string>();

        public ServiceChannelRecievedMessage(string messageName, DateTime created)
        {
            _messageTypeName = messageName;
            _created = created;
        }

        public string MessageTypeName
        {
            get { return _messageTypeName; }
        }

        public DateTime Created
        {
            get { return _created; }
        }

        public Dictionary<string, string> Data
        {
            get { return _data; }
        }
    }
}
