namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Base for axis-style actions. Subclasses must say whether absolute positioning is supported.
    /// </summary>
    public abstract class AxisActionBase : ActionBase, IAxisAction
    {
        public abstract bool IsAbsoluteSupported { get; }
    }
}
