using System.Windows;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.Bases
{
    /// <summary>
    /// Adds a behaviour to a window (DragWindowDecorator).
    /// </summary>
    public interface IWindowDecorator
    {
        void Decorate(Window w);
        void Detach(Window w);
    }
}
