namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Asks whether the running action should be aborted.
    /// </summary>
    public delegate bool AbortRequested();
}
