namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Handles a request to save changes.
    /// </summary>
    public delegate void SaveChangesEventHandler(object sender, SaveChangesEventArgs e);
}
