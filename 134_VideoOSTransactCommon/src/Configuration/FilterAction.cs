/*
 * Names three filter actions: substitute, omit, and start a new line.
 */
namespace VideoOS.Transact.Common.Configuration
{
    public enum FilterAction
    {
        Substitute,
        Omit,
        NewLine
    }
}
