namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Handles a request to navigate the tree to a framework user control.
    /// </summary>
    public delegate void NavigateTreeEventHandler(object sender, NavigateFrameworkUserControlEventArgs e);
}
