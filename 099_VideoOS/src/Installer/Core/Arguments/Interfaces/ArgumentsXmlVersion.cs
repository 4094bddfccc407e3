/*
 * Identifies the argument XML formats the interpreter can read and write.
 */
namespace VideoOS.Installer.Core.Arguments.Interfaces
{
    public enum ArgumentsXmlVersion
    {
        V1 = 0,
        V2 = 1,
    }
}
