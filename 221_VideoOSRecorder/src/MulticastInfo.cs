/*
 * Carries the parameters of one multicast stream for a device: group and server addresses, ports,
 * timeout, MTU, TTL, session id, SSRC, encryption flag, privacy mask and a success flag. One
 * constructor sets only the address and client port, one records just a device id and outcome, and
 * the third copies every property from another instance. The copy is member by member, so
 * reference-typed values such as the addresses and the privacy mask are shared with the source.
 */
using System;
using System.Net;

namespace VideoOS.Recorder
{
    internal sealed class MulticastInfo
    {
        public System.Net.IPAddress MulticastAddress { get; set; }
        public System.Net.IPAddress MulticastServerAddress { get; set; }
        public int MulticastServerPort { get; set; }
        public int MulticastClientPort { get; set; }
        public long ConnectionTimeOut { get; set; }
        public System.Guid DeviceId { get; set; }
        public bool Encrypted { get; set; }
        public short ServerMTU { get; set; }
        public short TTL { get; set; }
        public System.Guid MulticastSessionId { get; set; }
        public uint SSRC { get; set; }
        public VideoOS.Common.Integration.Media.PrivacyMaskConfiguration PrivacyMask { get; set; }
        /// <summary>
        /// False marks a failed request; the device-id constructor is how failures are built
        /// elsewhere in this code.
        /// </summary>
        public bool Success { get; set; }

        public MulticastInfo(System.Net.IPAddress address, int clientPort)
        {
            MulticastAddress = address;
            MulticastClientPort = clientPort;
        }

        /// <summary>
        /// Leaves every other property at its default, such as null addresses and zero ports.
        /// </summary>
        public MulticastInfo(System.Guid deviceId, bool success)
        { 
            DeviceId = deviceId;
            Success = success;
        }

        /// <summary>
        /// Throws ArgumentNullException on null; otherwise all thirteen properties are assigned
        /// from the source.
        /// </summary>
        public MulticastInfo(MulticastInfo multicastInfo)
        {
            if(multicastInfo == null)
            {
                throw new System.ArgumentNullException("multicastInfo");
            }

            MulticastAddress = multicastInfo.MulticastAddress;
            MulticastServerAddress = multicastInfo.MulticastServerAddress;
            MulticastServerPort = multicastInfo.MulticastServerPort;
            MulticastClientPort = multicastInfo.MulticastClientPort;
            ConnectionTimeOut = multicastInfo.ConnectionTimeOut;
            DeviceId = multicastInfo.DeviceId;
            Encrypted = multicastInfo.Encrypted;
            ServerMTU = multicastInfo.ServerMTU;
            TTL = multicastInfo.TTL;
            MulticastSessionId = multicastInfo.MulticastSessionId;
            SSRC = multicastInfo.SSRC;
            PrivacyMask = multicastInfo.PrivacyMask;
            Success = multicastInfo.Success;
        }
    }
}
