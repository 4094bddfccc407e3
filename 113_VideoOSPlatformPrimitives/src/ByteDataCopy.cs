using System;
using System.Runtime.InteropServices;

namespace VideoOS.Platform.Primitives
{
	/// <summary>
	/// Copy and clone of a managed byte array (the IByteData members not in ByteBuffer.cs).
	/// </summary>
	public partial class ManagedByteData
	{
		/// <summary>
		/// Copies all bytes of src to the start of this array; src must not be longer.
		/// </summary>
		public virtual void CopyFrom(IByteData src)
		{
			src.CopyTo(0, _data, 0, src.Length);
		}

		/// <summary>
		/// A new array with the same bytes.
		/// </summary>
		public virtual IByteData Clone()
		{
			return new ManagedByteData((byte[])_data.Clone());
		}
	}

	/// <summary>
	/// Copy and clone of an unmanaged buffer (the IByteData members not in ByteBuffer.cs).
	/// </summary>
	public partial class UnmanagedByteData
	{
		/// <summary>
		/// Copies all bytes of src to the start of the native buffer; src must not be longer.
		/// </summary>
		public virtual void CopyFrom(IByteData src)
		{
			if (src.Length > Length)
			{
				throw new ArgumentException("Source is longer than this buffer", nameof(src));
			}
			byte[] t = new byte[src.Length];
			src.CopyTo(0, t, 0, t.Length);
			Marshal.Copy(t, 0, _unmanagedData.DataPtr, t.Length);
			// The native bytes changed, so a managed copy made before is stale.
			_cachedCopy = null;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A new native buffer with the same bytes, owned and disposed by the clone.
		/// </summary>
		public virtual IByteData Clone()
		{
			byte[] t = new byte[Length];
			CopyTo(0, t, 0, t.Length);
			return new UnmanagedByteData(new ByteBuffer(t));
		}
	}
}
