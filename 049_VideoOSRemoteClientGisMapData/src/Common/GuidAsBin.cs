using System;
using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.GisMapData.Common
{
	/// <summary>
	/// This class contains a guid in the "guid" field, but the same memory allocation supplies two ulongs
	/// that can be "xor'ed" together, by the <see cref="Combine"/> method. 
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 16)]
	internal struct GuidAsBin
	{
		/// <summary>
		/// _guid occupies the same 16 bytes as _a and _b, so writing either view changes the other.
		/// </summary>
		[FieldOffset(0)] public Guid _guid;

		[FieldOffset(0)] private ulong _a;

		[FieldOffset(8)] private ulong _b;

		public ulong PartA => _a;

		public ulong PartB => _b;


		public GuidAsBin(Guid guid)
		{
			// A struct constructor must assign every field before returning; _guid then overwrites
			// the same bytes.
			_a = _b = 0;
			_guid = guid;
		}

		/// <summary>
		/// "xors" the guid supplied with the internal guid and returns the new guid as a .Net type.
		/// </summary>
		public Guid Combine(Guid other)
		{
			var otherAsBin = new GuidAsBin(other);
			// This changes the instance itself. Combining twice with the same guid gives back the
			// original value.
			_a = _a ^ otherAsBin._a;
			_b = _b ^ otherAsBin._b;
			return _guid;
		}
	}
}
