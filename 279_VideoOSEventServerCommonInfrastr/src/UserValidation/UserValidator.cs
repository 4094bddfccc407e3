/*
 * Answers whether a user may connect by asking a security proxy for the CONNECT permission on the
 * root object "/" and returning the single result flag. The proxy is created once from the given
 * factory and is disposed together with this object.
 */
using System;
using VideoOS.Central.Util;
using VideoOS.WebService.Common.SecurityService;

namespace VideoOS.EventServer.Common.Infrastructure.UserValidation;

public sealed class UserValidator : IUserValidator, IDisposable
{
    private static readonly string[] objectList = new[] { "/" };

    private readonly ISecurityProxy _securityServiceClient;

    public UserValidator(IFactory<ISecurityProxy> securityServiceClientFactory)
    {
        _securityServiceClient = securityServiceClientFactory.Create();
    }

    public bool UserHasConnectPermission(string userId)
    {
        return _securityServiceClient.HasPermissionByObjectList("E9914E39-A67A-496C-A3C1-5B4AAAB28F15", userId, "CONNECT", objectList)[0];
    }

    public void Dispose()
    {
        _securityServiceClient.Dispose();
    }
}
