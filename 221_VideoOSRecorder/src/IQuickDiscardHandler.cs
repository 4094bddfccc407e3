namespace VideoOS.Recorder
{
    /// <summary>
    /// Provides an interface to a handler that can discard an ip address. It allows a server to decide that an ip address should not be scanned.
    /// A handler will be requested if a search finds a device during a search and can be requested.
    /// The handler can discard the ip address - the device will not be provided to the search, and it will not be scanned.
    /// The handler will also be called when a search determines that a device has not been requested by a caller. 
    /// Note that the state can change from request to unrequested during a search, so the handler could get called even if the address has been discarded.
    /// </summary>
    public interface IQuickDiscardHandler
    {
        /// <summary>
        /// Determine if an address can be discarded and discard it.
        /// </summary>
        /// <param name="address">The address that the surveillance server suggest should be discarded.</param>
        /// <returns>Return <c>true</c> if an address can be discarded.</returns>
        bool CanDiscard(string address);

        /// <summary>
        /// Discard an address.
        /// </summary>
        /// <param name="address">The address to discard</param>
        void DiscardAddress(string address);
    }
}
