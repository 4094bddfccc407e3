/*
 * Names where a match list action started: the LPR tab or an LPR view item.
 */
namespace VideoOS.LPR.Plugin.Client.Dialogs
{
    public enum MatchListActionSource
    {
        LPRTab,
        LPRViewItem
    }
}
