namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView
{
    /// <summary>
    /// What the sequence explorer sidebar offers when a search reaches the end of its scope.
    /// </summary>
    public enum SidebarState
    {
        ExpandScope,
        GotoEndOfScope,
        EndOfDatabase
    }
}
