namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// VisualElement has changed event handler
    /// </summary>
    /// <param name="source">The element</param>
    public delegate void VisualElementEventHandler(IVisualElementStorage source);
}
