/*
 * Exposes DateTimeOffset.UtcNow behind IDateTimeHelper, read fresh on each property access.
 */
using System;

namespace VideoOS.IdentityServer.Helper
{
    public class DateTimeHelper : IDateTimeHelper
    {
        public DateTimeOffset UtcNow => DateTimeOffset.UtcNow;
    }
}
