/*
 * Combinable authentication kinds: Basic | Ntlm equals 3, and None means none are set.
 */
using System;

namespace VideoOS.Server.Admin.Utilities
{
    [Flags]
    public enum AuthorizationTypes
    {
        None = 0,
        Basic = 1,
        Ntlm = 2,
        Digest = 4,
        Anonymous = 8,
    }
}
