using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Interop
{
	internal static class NativeMethods
	{
		/// <summary>
		/// GetKeyState sets the high bit of its short result while the key is down, so test with a
		/// bitwise AND against this mask.
		/// </summary>
		internal const short KEY_PRESSED = 0x1000;

		[DllImport("user32.dll", EntryPoint = "GetKeyState")]
		internal static extern short GetKeyState(int nVirtKey);
	}
}
