/*
 * AllowOnlyOneProvider is fixed to true, with nothing to configure it.
 */
namespace VideoOS.IdentityServer.Services;

internal class LoginProviderRestrictions : ILoginProviderRestrictions
{
    public bool AllowOnlyOneProvider => true;
}
