using System;

namespace VideoOS.Common.CommandApi;

/// <summary>
/// Response contract for GetSession request
/// </summary>
public class LoginResult
{
    /// <summary>
    /// Get Time when session was requested
    /// </summary>
    public DateTime SessionRegistrationTime;

    /// <summary>
    /// Get Session time to live. Session will timeout after this timespan since <see cref="SessionRegistrationTime"/>
    /// </summary>
    public TimeSpan SessionTimeToLive;
}
