using System;

namespace VideoOS.ICPDriver.Proxies
{
    /// <summary>
    /// The remote system's address and logon, and its current token, for the proxies that reach it.
    /// </summary>
    public interface IInfoProvider
    {
        Uri Uri { get; }

        string UserName { get; }

        string Password { get; }

        string QueryToken();
    }
}
