/*
 * Gives the current UTC time as a DateTimeOffset behind an interface.
 */
using System;

namespace VideoOS.IdentityServer.Helper
{
    public interface IDateTimeHelper
    {
        DateTimeOffset UtcNow { get; }
    }
}
