using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace VideoOS.Platform.Primitives
{
	/// <summary>
	/// The interface all buffers supporting the IByteData basic encapsulation interface
	/// </summary>
	public interface IByteData : IDisposable
	{
		/// <summary>
		/// The length of the underlying buffer.
		/// </summary>
		int Length { get; }

		/// <summary>
		/// Copies the contents of src into this buffer.
		/// </summary>
		void CopyFrom(IByteData src);
		/// <summary>
		/// Returns a new IByteData holding the same bytes. The result is disposed separately from
		/// this object.
		/// </summary>
		IByteData		Clone();
		void			CopyTo(int sourceIndex, byte[] destination, int destinationIndex, int length);
		/// <summary>
		/// Managed implementations may return themselves, and unmanaged ones may return a shared
		/// cached copy. The caller should not assume it gets a fresh object.
		/// </summary>
		IManagedByteData		ConvertToManagedByteData();
		/// <summary>
		/// Managed implementations allocate a new native copy that the caller must dispose, while
		/// unmanaged implementations return themselves.
		/// </summary>
		IUnmanagedByteData		ConvertToUnmanagedByteData();
	}

	/// <summary>
	/// The interface all managed buffers supporting the IByteData extends
	/// </summary>
	public interface IManagedByteData : IByteData
	{
		/// <summary>
		/// Give access to the underlying buffer
		/// </summary>
		byte[] Data { get; }
	}

	/// <summary>
	/// The interface all unmanaged buffers supporting the IByteData extends
	/// </summary>
	public interface IUnmanagedByteData : IByteData
	{
		/// <summary>
		/// Give access to the underlying unmanaged buffer
		/// </summary>
		IUnmanagedData Data { get; }
	}

	/// <summary>
	/// Interface for providing access to an unmanaged buffer.
	/// </summary>
	public interface IUnmanagedData : IDisposable
	{
		/// <summary>
		/// Pointer to start of the buffer.
		/// </summary>
		IntPtr DataPtr { get; }

		/// <summary>
		/// Length of buffer.
		/// </summary>
		int Length { get; }

		/// <summary>
		/// Determine or set who owns the buffer has ownership of the buffer, which is security relevant.
		/// </summary>
		bool OwnsData 
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get;

			[param:MarshalAs(UnmanagedType.U1)]
			set;
		}
	}
}
