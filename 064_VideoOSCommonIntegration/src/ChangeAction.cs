namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Reports whether an item was added, updated or deleted; the three values take 0, 1 and 2 in
    /// declared order. The other names are those of the newer callers (the management server's
    /// configuration change events and audit conversion) for the same three changes.
    /// </summary>
    public enum ChangeAction
    {
        Added, Updated, Deleted,
        Add = Added,
        Update = Updated,
        Saved = Updated,
        Enable = Updated,
        Delete = Deleted,
        Remove = Deleted,
        Removed = Deleted
    }
}
