/*
 * Combinable SSL option bits; None clears them all, so test individual bits with HasFlag.
 */
using System;

namespace VideoOS.Server.Admin.Utilities
{
    [Flags]
    public enum SslFlags
    {
        None = 0,
        Ssl = 8,
        SslNegotiateCert = 32,
        SslRequireCert = 64,
        SslMapCert = 128,
        Ssl128 = 256,
    }
}
