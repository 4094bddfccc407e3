namespace VideoOS.Shared.ServerAPI.WCF.Interface {
    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void LoginCompletedEventHandler(object sender, ILoginCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void LogoutCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
