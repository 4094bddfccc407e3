namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Reports whether an item was added, updated or deleted; the three values take 0, 1 and 2 in
    /// declared order.
    /// </summary>
    public enum ChangeAction
    {
        Added, Updated, Deleted
    }
}
