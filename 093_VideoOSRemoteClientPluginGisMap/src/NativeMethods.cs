using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.Plugin.GisMap
{
    /// <summary>
    /// Provides access to Windows specific facilities.
    /// </summary>
    internal static class NativeMethods
    {
		/// <summary>
        /// Default DOUBLE CLICK TIME on the Windows.
        /// </summary>
		/// <returns>The time in ms that the system waits between two distinct click events
        /// to treat them as a double click</returns>
		[DllImport ("user32.dll")]
		internal static extern uint GetDoubleClickTime();
    }
}
