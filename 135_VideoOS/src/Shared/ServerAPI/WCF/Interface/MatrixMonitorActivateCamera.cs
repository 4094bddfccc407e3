namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void MatrixMonitorActivateCameraCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
