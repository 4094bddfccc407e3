namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void MarkedDataCreateCompletedEventHandler(object sender, IMarkedDataCreateCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void MarkedDataDeleteCompletedEventHandler(object sender, IMarkedDataDeleteCompletedEventArgs e);
    
    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void MarkedDataGetCompletedEventHandler(object sender, IMarkedDataGetCompletedEventArgs e);
    
    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void MarkedDataGetNewReferenceCompletedEventHandler(object sender, IMarkedDataGetNewReferenceCompletedEventArgs e);
    
    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void MarkedDataSearchCompletedEventHandler(object sender, IMarkedDataSearchCompletedEventArgs e);
    
    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void MarkedDataUpdateCompletedEventHandler(object sender, IMarkedDataUpdateCompletedEventArgs e);
}
