using System.Collections.Generic;

namespace VideoOS.IdentityServer.Model
{
    /// <summary>
    /// The extra fields of a refused password grant: "error_code" tells the client why (the
    /// identity server clients match ChangePassword, LockedOut and InvalidCredentials).
    /// </summary>
    public static class AuthenticationCodes
    {
        private const string ErrorCodeKey = "error_code";

        public static Dictionary<string, object> ChangePasswordResponse => new Dictionary<string, object> { { ErrorCodeKey, "ChangePassword" } };

        public static Dictionary<string, object> LockedOutResponse => new Dictionary<string, object> { { ErrorCodeKey, "LockedOut" } };

        public static Dictionary<string, object> InvalidCredentialsResponse => new Dictionary<string, object> { { ErrorCodeKey, "InvalidCredentials" } };
    }
}
