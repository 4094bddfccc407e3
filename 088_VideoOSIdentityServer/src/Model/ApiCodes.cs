using System;
using System.Collections.Generic;
using VideoOS.IdentityServer.Model.Responses;

namespace VideoOS.IdentityServer.Model
{
    /// <summary>
    /// The admin API's error replies, each an <see cref="ErrorResponse"/> keyed by the code that
    /// the identity server clients match on.
    /// </summary>
    public class ApiCodes
    {
        /// <summary>
        /// Codes that are never passed on in a reply; none are held back.
        /// </summary>
        public static IReadOnlyList<ApiError> BlackListedCodes { get; } = Array.Empty<ApiError>();

        public ErrorResponse ClientNotFound(string clientId) =>
            Error("ClientNotFound", $"Client '{clientId}' was not found.");

        public ErrorResponse LoginProviderNotFound(Guid providerId) =>
            Error("LoginProviderNotFound", $"Login provider '{providerId}' was not found.");

        public ErrorResponse DuplicateLoginProvider(Guid providerId) =>
            Error("DuplicateLoginProvider", $"Login provider '{providerId}' already exists.");

        public ErrorResponse DuplicateDisplayName(string displayName) =>
            Error("DuplicateDisplayName", $"A login provider with display name '{displayName}' already exists.");

        public ErrorResponse DuplicateAuthority(string authority) =>
            Error("DuplicateAuthority", $"A login provider with authority '{authority}' already exists.");

        public ErrorResponse ThereCanBeOnlyOne() =>
            Error("ThereCanBeOnlyOne", "Only one login provider is allowed.");

        public ErrorResponse InvalidScopes() =>
            Error("InvalidScopes", "The scopes of the login provider are not in a valid format.");

        public ErrorResponse NotAllowed(string message) =>
            Error("NotAllowed", message);

        private static ErrorResponse Error(string code, string description) =>
            new ErrorResponse(new ApiError(code, description));
    }
}
