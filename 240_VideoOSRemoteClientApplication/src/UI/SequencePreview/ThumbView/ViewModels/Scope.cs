namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels
{
    /// <summary>
    /// The time span that a sequence search covers.
    /// </summary>
    public enum Scope
    {
        Today,
        Yesterday,
        ThisWeek,
        Last7Days,
        Last30Days,
        All,
        Custom
    }
}
