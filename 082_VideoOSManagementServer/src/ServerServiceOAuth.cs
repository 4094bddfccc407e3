/*
 * Declares ServerServiceOAuth, an internal class that derives from ServerService and adds no
 * members of its own.
 */
using System.Security.Claims;

#pragma warning disable CS3016 // Type arguments used for a serializable generic class must be marked CLSCompliant.
namespace VideoOS.Management.Server
{
    using System;
    using VideoOS.IdentityServer.Common.TokenValidation;
    using VideoOS.IdentityServer.Common.TokenValidation.Interfaces;
    using VideoOS.Management.Common;

    internal class ServerServiceOAuth : ServerService
    {
    }
}
