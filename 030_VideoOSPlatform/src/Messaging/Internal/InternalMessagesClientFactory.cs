/*
 * Supplies managed message clients from login settings; creation always throws here, so callers
 * get an exception rather than a client.
 */
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Messaging.Internal
{
    internal  class InternalMessagesClientFactory : IInternalMessagesClientFactory
    {
        /// <summary>
        /// Nothing in this class assigns it, so it stays null until set.
        /// </summary>
        public static InternalMessagesClientFactory Instance { get; set; }

        public virtual IManagedMessageClient Create(LoginSettings loginSettings)
        {
            throw new DRARIVELException("Method not supported for this Environment");
        }
    }
}
