namespace VideoOS.IdentityServer.Services;

/// <summary>
/// Properties to decide restrictions to login providers
/// </summary>
public interface ILoginProviderRestrictions
{
    /// <summary>
    /// Only one of the available provider types will be used of those that are available in the UI
    /// </summary>
    bool AllowOnlyOneProvider { get; }
}
