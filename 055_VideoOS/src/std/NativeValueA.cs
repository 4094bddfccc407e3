/*
 * Opaque native C++ value type; AssignFrom has an empty body, so assigning copies no data.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std;

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct NativeValueA
{
	[SpecialName]
	public unsafe static void AssignFrom(NativeValueA* target, NativeValueA* source)
	{
	}
}
