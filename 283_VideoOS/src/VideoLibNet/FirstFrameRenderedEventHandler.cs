namespace VideoLibNet
{
    /// <summary>
    /// <para>Event type for <see cref="XpcoHwndHost.FirstFrameRendered" />.</para>
    /// </summary>
    /// <param name="sender">
    /// <para>The object throwing the event.</para>
    ///             <para />
    /// </param>
    public delegate void FirstFrameRenderedEventHandler(object sender);
}
