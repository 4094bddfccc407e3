/*
 * Disposable inbound transport. It has settable callbacks for incoming media data and metadata, a
 * response payload supplier and a completion event.
 */
using System;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    internal interface ITransportChannelIn : IDisposable
    {
        OnDataIn OnData { get; set; }

        OnMetaDataIn OnMetaData { get; set; }

        Func<byte[]> GetReponsePayload { get; set; }

        event Action OnRequestResponseCompleted;
    }
}
