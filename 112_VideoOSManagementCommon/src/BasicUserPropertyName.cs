/*
 * Property-name string constants for a basic user; Password is the name of a property, not a
 * value.
 */
namespace VideoOS.Management.Common
{
    public static class BasicUserPropertyName
    {
        public const string Sid = "Sid";
        public const string CanChangePassword = "CanChangePassword";
        public const string Password = "Password";
    }
}
