/*
 * Bit flags for SSL access settings, combinable with bitwise OR.
 */
using System;

namespace VideoOS.Server.Admin.Utilities
{
    [Flags]
    public enum SslSettings
    {
        None = 0x00,
        AccessSsl = 0x08,
        AccessSslNegotiateCert = 0x20,
        AccessSslRequireCert = 0x40
    }
}
