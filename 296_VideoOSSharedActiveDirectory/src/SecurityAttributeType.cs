/*
 * Declares an enum with two values, Device and Application, naming security attribute types.
 */
namespace VideoOS.Shared.ActiveDirectory
{
    public enum SecurityAttributeType
    {
        Device,
        Application
    }
}
