/*
 * Holds one received message: its type name, its creation time and a string key-to-value map of
 * its data.
 */
using System;
using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    public class ServiceChannelRecievedMessage
    {
        /// <summary>
        /// Data has no setter but starts empty, so callers fill the same dictionary in place.
        /// </summary>
        public Dictionary<string, string> Data { get; } = new Dictionary<string, string>();
        public ServiceChannelRecievedMessage(string messageName, DateTime created)
        {
            MessageTypeName = messageName;
            Created = created;
        }
        public string MessageTypeName { get; }
        public DateTime Created { get; }
    }
}
