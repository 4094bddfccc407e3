/*
 * Exposes what an HTTP channel shares: the target address, the response callback, the encryption
 * properties, the buffer and the XML serializer.
 */
using System;
using System.Xml.Serialization;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    internal interface IHttpChannel
    {
        string WebAddress { get; }

        Connection.OnReceivedResponse OnResponse { get; }

        Connection.ConnectionEncryptionProperties ConnectionEncryptionProperties { get; }

        ByteBuffer Buffer { get; }

        XmlSerializer Serializer { get; }

        /// <summary>
        /// A getter delegate, so the DHEncryption instance is fetched each time it is invoked.
        /// </summary>
        Func<DHEncryption> EncryptionGetter { get; }
    }
}
