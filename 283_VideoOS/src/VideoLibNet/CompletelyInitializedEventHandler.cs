namespace VideoLibNet
{
    /// <summary>
    /// <para>Event type for <see cref="XpcoHwndHost.CompletelyInitialized" />.</para>
    /// </summary>
    /// <param name="sender">
    /// <para>The object throwing the event.</para>
    ///             <para />
    /// </param>
    public delegate void CompletelyInitializedEventHandler(object sender);
}
