/*
 * Opaque native C++ value type; its empty AssignFrom copies nothing from source to target.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std;

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct NativeValueC
{
	[SpecialName]
	public unsafe static void AssignFrom(NativeValueC* target, NativeValueC* source)
	{
	}
}
