namespace VideoOS.Shared.ServerAPI.WCF.Interface {

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void OrderPresetsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

}
