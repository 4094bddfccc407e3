/*
 * Three outcome values, numbered 0, 1 and 2 in declaration order, since none is assigned
 * explicitly.
 */
namespace VideoOS.LPR.Plugin.Background.ProcessRecognition
{
    internal enum VideoSourceMatch
    {
        ListMatch,
        UnregisteredListMatch,
        NoMatch
    }
}
