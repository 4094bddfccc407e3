/*
 * Looks up a user identity by name through the security communication service. It then overwrites
 * the returned user's Name with the name that was asked for, so callers see the name exactly as
 * they passed it in.
 */
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Security;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Infrastructure.UserValidation;

/// <inheritdoc cref="IUserIdProvider"/>
public sealed class UserIdProvider : IUserIdProvider
{
    private readonly ISecurityCommunication _securityCommunication;

    public UserIdProvider(ISecurityCommunication securityCommunication)
    {
        _securityCommunication = securityCommunication;
    }

    // ------------ IUserIdProvider ------------

    public IUser Get(string userName)
    {
        var user = _securityCommunication.ReadIdentity(userName);
        user.Name = userName;
        return user;
    }
}
