using System.Runtime.InteropServices;
using System.Windows;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Puts text on the clipboard.
    /// </summary>
    public interface IClipboardService
    {
        /// <summary>
        /// False when the clipboard could not be written (another program holds it open).
        /// </summary>
        bool SetText(string text);
    }

    /// <summary>
    /// The system clipboard.
    /// </summary>
    public class ClipboardService : IClipboardService
    {
        public static ClipboardService Instance { get; } = new ClipboardService();

        public bool SetText(string text)
        {
            try
            {
                Clipboard.SetText(text);
                return true;
            }
            catch (ExternalException)
            {
                return false;
            }
        }
    }
}
