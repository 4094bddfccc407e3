/*
 * Bit flags that combine with |, so Read | Write is 3. Their values differ from AccessRightTypes,
 * so don't cast between the two.
 */
using System;

namespace VideoOS.Server.Admin.Utilities
{
    [Flags]
    enum AccessPolicy
    {
        None = 0,
        Read = 1,
        Write = 2,
        Execute = 4,
        Source = 16,
        Script = 512,
        NoRemoteWrite = 1024,
        NoRemoteRead = 4096,
        NoRemoteExecute = 8192,
        NoRemoteScript = 16384
    }
}
