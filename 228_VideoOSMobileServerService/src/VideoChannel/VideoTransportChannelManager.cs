/*
 * Keeps transport channels in a two-level map, keyed first by client id and then by stream id.
 * Lookup makes sure a client's inner map exists, and destroying a channel removes one stream
 * entry. Lookups and removals handle missing keys by catching the exceptions that the dictionary
 * indexer throws.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Server.Service.VideoChannel.HTTP;
using VideoOS.Mobile.Windows.Log;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    internal class VideoTransportChannelManager
    {
        // Client ID / Stream ID / Transport Channel)
        private Dictionary<Guid, Dictionary<Guid, IVideoTransportChannel>> dictClientVideoTransports;

        public VideoTransportChannelManager()
        {
            dictClientVideoTransports = new Dictionary<Guid, Dictionary<Guid, IVideoTransportChannel>>();
        }

        private IVideoTransportChannel GetTransportChannel(ChannelParams tChannelParams)
        {
            try 
            {
                // Reading an absent client id throws, so the catch block creates that client's
                // empty inner map; later lookups then find it.
                if (null == dictClientVideoTransports[tChannelParams.ClientId])
                {
                    dictClientVideoTransports.Add(tChannelParams.ClientId, 
                        new Dictionary<Guid, IVideoTransportChannel>());
                }
            } 
            catch
            {
                dictClientVideoTransports.Add(tChannelParams.ClientId, 
                    new Dictionary<Guid, IVideoTransportChannel>());
            }

            try 
            {
                // An absent stream id throws as well; that exception is swallowed and null is
                // returned.
                if (null != dictClientVideoTransports[tChannelParams.ClientId][tChannelParams.StreamId])
                {
                    return dictClientVideoTransports[tChannelParams.ClientId][tChannelParams.StreamId];
                }
            }
            catch { }

            return null;
        }

        private IVideoTransportChannel GetFirstTransportChannel()
        {
            // Returns the first non-null channel in the dictionaries' enumeration order, or null
            // when none is stored.
            foreach (KeyValuePair<Guid, Dictionary<Guid, IVideoTransportChannel>> kvp in dictClientVideoTransports)
            {
                foreach (KeyValuePair<Guid, IVideoTransportChannel> kvp2 in kvp.Value)
                {
                    if (null != kvp2.Value)
                    {
                        return kvp2.Value;
                    }
                }
            }

            return null;
        }

        private IVideoTransportChannel CreateNewChannel(ChannelParams tChannelParams)
        {
            IVideoTransportChannel iVideoTransportChannel = null;
            iVideoTransportChannel.AddClient(tChannelParams.ClientId);
            iVideoTransportChannel.AddStream(tChannelParams.ClientId, tChannelParams.StreamId);

            return iVideoTransportChannel;
        }

        public IVideoTransportChannel CreateTransportChannel(ref ChannelParams tChannelParams)
        {
           // Despite the name, this only looks up an existing channel and returns null when none
           // is stored; the ref parameter is not reassigned.
           IVideoTransportChannel iVideoTransportChannel = GetTransportChannel(tChannelParams);
           return iVideoTransportChannel;
        }

        public void DestroyTransportChannel(ChannelParams tChannelParams)
        {
            try
            {
                // The channel is told to drop the stream before the entry is removed. A missing
                // client or stream is logged, and the client's inner map stays even when it
                // becomes empty.
                dictClientVideoTransports[tChannelParams.ClientId][tChannelParams.StreamId].
                    RemoveStream(tChannelParams.ClientId, tChannelParams.StreamId);
                dictClientVideoTransports[tChannelParams.ClientId].Remove(tChannelParams.StreamId);
            }
            catch (Exception ex)
            {
                Log.Error("VideoTransportChannelManager.DestroyTransportChannel", ex.Message);
            }
        }
    }
}
