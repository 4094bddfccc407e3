/*
 * Pairs a state value with the text and tray icon shown for it.
 */
using System.Drawing;
using VideoOS.Mobile.TrayController.Common.Resources;

namespace VideoOS.Mobile.TrayController.Common
{
    public interface IApplicationState<T>
    {
        T State { get; }
        string Text { get; }
        Icon Image { get; }
    }
}
