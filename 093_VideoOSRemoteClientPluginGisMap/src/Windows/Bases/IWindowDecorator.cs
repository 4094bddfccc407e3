namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.Bases
{
    /// <summary>
    /// Adds a behaviour to a window (DragWindowDecorator).
    /// </summary>
    public interface IWindowDecorator
    {
    }
}
