using System.Windows;
using VideoOS.RemoteClient.Application.Data.Cameras;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// Lets a content type hand out its WPF control, either moved to the caller or kept in place.
    /// </summary>
    public interface IWpfContentHolder
    {
        /// <summary>
        /// Get the wpf control
        /// </summary>
        /// <param name="removeChild">True: the control is moved to the caller, no control is instantiated in here</param>
        /// <returns>The wpf control</returns>
        FrameworkElement GetWpfControl(bool removeChild);
    }
}
