using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Common
{
    /// <summary>
    /// Login delegate which performs login before the specified callback gets called
    /// </summary>
    /// <param name="connectionInfo">Connection information</param>
    /// <returns>Connection result</returns>
    public delegate DialogLoginResult LoginCallback(IConnectionInfo connectionInfo);
}
