/*
 * Declares an eight-byte sequential struct matching a native C++ class's size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal struct _Facet_base
	{
		private long auf;
	}
}
