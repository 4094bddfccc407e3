/*
 * Gives the current UTC time through an interface instead of a static clock.
 */
using System;

namespace VideoOS.Event.Server.Security.Authorization
{
    internal interface ITimeService
    {
        DateTime UtcNow { get; }
    }
}
