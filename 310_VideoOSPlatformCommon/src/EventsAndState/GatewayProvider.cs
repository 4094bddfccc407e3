using System;

namespace VideoOS.Platform.Common.EventsAndState
{
    /// <summary>
    /// Simple AddressProvider that provides an addres that is given as constructor parameter.
    /// </summary>
    public class GatewayProvider: IGatewayProvider
    {
        /// <summary>
        /// Creates a new instance of <see cref="GatewayProvider"/> class.
        /// </summary>
        /// <param name="gateway">The address to be used to connect to a gateway without a path. Example: https://localhost:1234/ </param>
        public GatewayProvider(Uri gateway)
        {
            // Stored as given; no check is made here that the address has no path.
            Gateway = gateway;
        }

        /// <inheritdoc />
        public Uri Gateway { get; }
    }
}
