/*
 * Turns a security namespace Guid and an object id into a full path string.
 */
using System;

namespace VideoOS.Management.Server.ConfigurationApi.Security
{
    interface ISecurityObjectMapCache
    {
        string GetFullPath(IGeminiRequestContext geminiRequest, Guid securityNamespaceId, string objectId);
    }
}
