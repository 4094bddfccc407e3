/*
 * Remoting tracking handler that rewrites the host in a marshaled object's channel URIs to the
 * server IP stored in the call context under "RequestedServerIP". The other two notifications do
 * nothing.
 */
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Services;

namespace VideoOS.Shared
{
    sealed class ServerTrackingHandler : ITrackingHandler
    {
        #region ITrackingHandler Members

        public void MarshaledObject(object obj, System.Runtime.Remoting.ObjRef or)
        {
            string _ip = System.Runtime.Remoting.Messaging.CallContext.GetData("RequestedServerIP") as string;
            // With no IP in the call context, or no channel info, the ObjRef is left unchanged.
            if (_ip == null || _ip.Length == 0)
                return;
            if (or.ChannelInfo == null)
                return;
            for (int i = or.ChannelInfo.ChannelData.GetLowerBound(0); i <= or.ChannelInfo.ChannelData.GetUpperBound(0); i++)
            {
                if (or.ChannelInfo.ChannelData[i] is ChannelDataStore)
                {
                    foreach (string uri in ((ChannelDataStore)or.ChannelInfo.ChannelData[i]).ChannelUris)
                    {
                        System.Uri u = new System.Uri(uri);
                        System.UriBuilder bu = new System.UriBuilder(u);
                        bu.Host = _ip;
                        ((ChannelDataStore)or.ChannelInfo.ChannelData[i]).ChannelUris = new string[] { bu.Uri.AbsoluteUri };
                    }
                }
            }
        }

        public void UnmarshaledObject(object obj, System.Runtime.Remoting.ObjRef or)
        {
        }

        public void DisconnectedObject(object obj)
        {
        }

        #endregion
    }
}
