using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.Processors;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Allow communication with channel for all commands including framework specific
    /// </summary>
    internal interface IConnectionInternal
    {
        /// <summary>
        /// Asynchronous send command to server
        /// </summary>
        /// <param name="tCommand">GenericCommand request</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <param name="processor">The message processor</param>
        /// <param name="address">Alternate address to be used e.g. when adding cameras to organizations</param>
        /// <returns>Async request identifier</returns>
        IAsyncResult SendCommandInternal(Command tCommand, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null, CommandAsyncResultBase processor = null, string address = null);
    }
}
