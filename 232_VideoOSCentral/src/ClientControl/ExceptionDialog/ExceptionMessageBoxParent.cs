using System;

namespace VideoOS.Central.ClientControl.ExceptionDialog
{
    /// <summary>
    /// Wrapper class for a IWin32Window.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("E3652DDB-FA99-44b7-8A28-41F77719CEBF")]
    internal sealed class ExceptionMessageBoxParent : System.Windows.Forms.IWin32Window
    {
        #region private attributes ..

        /// <summary>
        /// The handle to the window to wrap
        /// </summary>
        private IntPtr _hwnd;

        #endregion

        #region public attribute implementation ..

        /// <summary>
        /// Gets the handle of the window represented by the IWin32Window.
        /// </summary>
        /// <returns>
        /// The handle of the window represented by the IWin32Window.
        /// </returns>
        public IntPtr Handle
        {
            // Windows Forms reads this when the wrapper is passed as a dialog owner, which keeps
            // the dialog above the native window.
            get { return _hwnd; }
        }

        #endregion

        #region constructor ..

        /// <summary>Instantiate a new instance of this class.</summary>
        /// <param name="hwnd">WIN32 window handle</param>
        internal ExceptionMessageBoxParent(IntPtr hwnd)
        {
            // The handle is stored as given, with no check that it names a live window. This class
            // never releases it, so the window stays owned by whoever created it.
            _hwnd = hwnd;
        }

        #endregion
    }
}
