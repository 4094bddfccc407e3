/*
 * Tells whether a Guid belongs to a user-defined event, and offers a FlushCache call that takes no
 * arguments.
 */
using System;

namespace VideoOS.Management.Server.Service
{
    interface IUserDefinedEventIdService
    {
        bool IsUserDefinedEvent(IGeminiRequestContext requestContext, Guid id);
        void FlushCache();
    }
}
