using System;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// The remote system's address and logon, and its current token (whole, or its id part only), for
    /// the proxies that reach it.
    /// </summary>
    public interface IInfoProvider
    {
        Uri Uri { get; }

        string UserName { get; }

        string Password { get; }

        string QueryToken();

        string QueryTokenGuidOnly();
    }
}
