namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// An element of a nested view that is told when an ancestor hides or shows it
    /// (see <see cref="NestedViewHiddenState"/>); implemented by the content grid's WPF control.
    /// </summary>
    internal interface INestedViewHiddenTarget
    {
        void SetHiddenByParent(bool hiddenByParent);
    }
}
