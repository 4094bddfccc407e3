namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void RestrictedMediaCreateCompletedEventHandler(object sender, IRestrictedMediaCreateCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void RestrictedMediaQueryAllCompletedEventHandler(object sender, IRestrictedMediaQueryAllCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void RestrictedMediaUpdateCompletedEventHandler(object sender, IRestrictedMediaUpdateCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void RestrictedMediaDeleteCompletedEventHandler(object sender, IRestrictedMediaDeleteCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void RestrictedMediaLiveModeEnterCompletedEventHandler(object sender, IRestrictedMediaLiveModeEnterCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void RestrictedMediaLiveModeExitCompletedEventHandler(object sender, IRestrictedMediaLiveModeExitCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void RestrictedMediaLiveQueryAllCompletedEventHandler(object sender, IRestrictedMediaLiveQueryAllCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void RestrictedMediaLiveUpdateCompletedEventHandler(object sender, IRestrictedMediaLiveUpdateCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void RestrictedMediaLiveDeleteCompletedEventHandler(object sender, IRestrictedMediaLiveDeleteCompletedEventArgs e);
}
