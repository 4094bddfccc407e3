/*
 * Internal per-server login state: address, id, user context, master system info, secure-only
 * flag, a settable LoggedIn flag, and a ManualResetEvent that callers can wait on.
 */
using System;
using System.Threading;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.SDK.Platform.ServerSlaveInfo
{
    internal interface IServerSlaveInfo
    {
        ManualResetEvent DoneEvent { get; }
        VideoOS.Platform.SDK.Config.ISystemInfo MasterInfo { get; }
        Uri ServerUri { get; }
        bool SecureOnly { get; }
        Guid ServerId { get; }
        UserContext UserContext { get; }

        LoginSettings GetLoginSettings();

        bool LoggedIn { get; set; }
    }
}
