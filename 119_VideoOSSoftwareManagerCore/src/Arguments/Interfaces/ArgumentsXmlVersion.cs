/*
 * Two versions of the arguments XML format; V1 is the zero default.
 */
namespace VideoOS.SoftwareManager.Core.Arguments.Interfaces
{
    public enum ArgumentsXmlVersion
    {
        V1 = 0,
        V2 = 1,
    }
}
