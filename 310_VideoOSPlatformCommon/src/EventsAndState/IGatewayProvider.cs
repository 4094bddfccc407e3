using System;

namespace VideoOS.Platform.Common.EventsAndState
{
    /// <summary>
    /// Interface for obtaining a gateway URL. The gateway URL given here should be just protocol, hostname and port.
    /// Example: https://mygatewayhost:982/
    /// If you try to pass address to endpoints directly, the client won't be able to consistently build addresses
    /// for API calls to the gateway. An exception will be thrown in this case.
    /// </summary>
    public interface IGatewayProvider
    {
        /// <summary>
        /// The address property.
        /// </summary>
        Uri Gateway { get; }
    }

}
