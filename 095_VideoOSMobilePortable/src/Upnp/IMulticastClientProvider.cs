using System.Collections.Generic;
using VideoOS.Mobile.Portable.Net;

namespace VideoOS.Mobile.Portable.Upnp {
    public interface IMulticastClientProvider {
        /// <summary>
        /// Returns internal collection of _multicastClient.
        /// </summary>
        /// <returns>IEnumerable of IMulticastClient objects</returns>
        IEnumerable<IMulticastClient> GetClients();

        /// <summary>
        /// Removes given IMulticastClient from the collection. 
        /// </summary>
        void RemoveNetworkInterface(IMulticastClient multicastClient);

        /// <summary>
        /// Removes every client from the provider's collection.
        /// </summary>
        void ClearNetworkInterfaces();
    }
}
