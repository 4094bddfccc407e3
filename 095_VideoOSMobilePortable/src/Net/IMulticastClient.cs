/*
 * Receiving is a BeginReceive and EndReceive pair, where EndReceive returns the bytes and sets
 * remote; Send targets a port, or an address and port, with a settable TTL.
 */
using System;

namespace VideoOS.Mobile.Portable.Net
{
    public interface IMulticastClient
    {
        void BeginReceive(AsyncCallback requestCallback, object state);
        void Send(byte[] data, int length, int port);
        void Send(byte[] data, int length, string ipAddress, int port);
        byte[] EndReceive(IAsyncResult result, ref string remote);
        string LocalAddress { get; }
        short Ttl { get; set; }
        void Close();
        IPAddress MulticastAddress { get; }
    }
}
