using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Interop
{
    /// <summary>
    /// Provides an implementation of IWin32Window for a WPF window.
    /// </summary>
    public class Win32Window : System.Windows.Forms.IWin32Window
    {
        private readonly System.Windows.Window window;

        /// <summary>
        /// Gets the handle to the window represented by the implementor.
        /// </summary>
        public IntPtr Handle
        {
            get 
            {
                // Read on every access; it is zero until the WPF window's native handle has been
                // created.
                return new System.Windows.Interop.WindowInteropHelper(this.window).Handle;
            }
        }

        /// <summary>
        /// Initializes a new instance of the Win32Window class.
        /// </summary>
        /// <param name="window">Window that should be parent of this controll.</param>
        public Win32Window(System.Windows.Window window)
        {
            // Rejected at construction so Handle never has to deal with a null window.
            if (window == null)
                throw new System.ArgumentNullException("window");
            this.window = window;

        }

    }
}
