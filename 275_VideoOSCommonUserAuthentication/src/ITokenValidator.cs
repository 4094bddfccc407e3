/*
 * Contract that turns a token string into a user, as used by token validation.
 */
namespace VideoOS.Common.UserAuthentication
{
    internal interface ITokenValidator
    {
        IUser DoRequest(string tokenString);
    }
}
