/*
 * Login modes, kept in the registry by name and parsed back with Enum.Parse.
 */
namespace UFilterCommon
{
    public enum LoginMode
    {
        DEFAULT, CUSTOM_CREDENTIAL
    }
}
