using VideoOS.IdentityServer.Configuration;

namespace VideoOS.IdentityServer.Services;

/// <summary>
/// Password settings defined by user
/// </summary>
public interface IPasswordRequirements
{
    /// <summary>
    /// Settings the Pattern is meant to enforce; both describe the same password policy.
    /// </summary>
    PasswordSettings Settings { get; }

    /// <summary>
    /// Regex pattern
    /// </summary>
    string Pattern { get; }
}
