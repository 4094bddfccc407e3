/*
 * Holds a login's user credentials, AD flag, server URI and security flag; ServerFqid is the only
 * settable member.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.Mobile.LoginThread
{
    public interface ILoginData
    {
        string Username { get; }

        string Password { get; }

        bool AdUser { get; }

        Uri ServerUri { get; }

        bool IsSecured { get; }

        FQID ServerFqid { get; set; }

        Guid XpmoInstance { get; }
    }
}
