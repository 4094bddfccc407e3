/*
 * Kinds of request, with zero as the default Unknown value.
 */
namespace VideoOS.Common.CommandApi
{
    internal enum RequestType
    {
        Unknown = 0,
        Command = 1,
        LoadSave = 2,
    }
}
