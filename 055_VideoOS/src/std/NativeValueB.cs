/*
 * Opaque native C++ value type whose AssignFrom leaves the target unchanged, since its body is
 * empty.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std;

[MiscellaneousBits(64)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeValueB
{
	[SpecialName]
	public unsafe static void AssignFrom(NativeValueB* target, NativeValueB* source)
	{
	}
}
