/*
 * Holds byte data either as a managed array or as unmanaged memory, and converts between the two
 * forms by copying. ByteBuffer keeps a raw pointer, a length and an ownership flag. It allocates
 * with AllocHGlobal when it creates memory itself, or wraps a caller's pointer, and frees the
 * memory on reset only when it owns it. ManagedByteData.ConvertToUnmanagedByteData copies the
 * array into a new owning ByteBuffer wrapped in UnmanagedByteData.
 * UnmanagedByteData.ConvertToManagedByteData copies the unmanaged bytes into an array and caches
 * the result. Disposing UnmanagedByteData disposes the IUnmanagedData it wraps.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace VideoOS.Platform.Primitives
{
	/// <summary>
	/// Wraps an unmanaged buffer of bytes.
	/// </summary>
	public class ByteBuffer : IUnmanagedData
	{
		/// <summary>
		/// Copies only the first length bytes, so data needs at least that many. For example, a
		/// 10-byte array with length 4 copies bytes 0 to 3. A length of zero or less leaves a null
		/// pointer and copies nothing.
		/// </summary>
		unsafe public ByteBuffer(byte[] data, int length)
		{
			_disposed = false;

			AllocateInternalBuffer (length);

			IntPtr destinationPtr = new IntPtr(_dataPtr);
			if (_length > 0)
				Marshal.Copy(data, 0, destinationPtr, _length);
		}

		unsafe public ByteBuffer(byte[] data)
		{
			_disposed = false;

			AllocateInternalBuffer (data.Length);

			IntPtr destinationPtr = new IntPtr(_dataPtr);
			if (_length > 0)
				Marshal.Copy(data, 0, destinationPtr, _length);
		}

		/// <summary>
		/// Wraps the pointer without copying it. When ownsData is true, a reset frees the pointer
		/// with FreeHGlobal, so it must come from AllocHGlobal.
		/// </summary>
		unsafe public ByteBuffer(byte* pData, int length, [MarshalAs(UnmanagedType.U1)] bool ownsData)
		{
			_disposed = false;
			_dataPtr = pData;
			_length = length;
			_ownsData = ownsData;
		}

		public ByteBuffer(int length)
		{
			_disposed = false;

			AllocateInternalBuffer (length);			
		}

		private void destroy()
		{
			_disposed = true;
			cleanup();
		}

		unsafe public virtual IntPtr DataPtr
		{
			get
			{
				// KeepAlive keeps this instance reachable until after the pointer has been read.
				IntPtr t = new IntPtr(_dataPtr);
				GC.KeepAlive(this);
				return t;
			}
		}

		public virtual int Length
		{
			get { return _length; }
		}

		public virtual bool OwnsData
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get { return _ownsData; }
			[param:MarshalAs(UnmanagedType.U1)]
			set 
			{
				// This flag decides whether ResetInternalBuffer frees the memory; clearing it
				// leaves the freeing to someone else.
				_ownsData = value;
				GC.KeepAlive(this);
			}
		}

		unsafe private void AllocateInternalBuffer(int length)
		{
			// A non-positive length gives a null pointer that is not owned, so a later reset has
			// nothing to free.
			if (length <= 0) 
			{
				_dataPtr = null;
				_length = 0;
				_ownsData = false;
			}
			else
			{
				_dataPtr = (byte *)Marshal.AllocHGlobal(length);
				_length = length;
				_ownsData = true;
			}
		}

		unsafe private void ResetInternalBuffer()
		{
			byte* temp = _dataPtr;
			// After the first reset the pointer is null, so a second call does nothing.
			if (temp != null)
			{
				if ( _ownsData == true )
				{
					Marshal.FreeHGlobal((IntPtr)temp);
				}

				_dataPtr = null;
				_length = 0;
				_ownsData = false;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Setting _disposed first makes cleanup skip its trace message; the false path leaves
			// the flag unset, so the message is written.
			if (disposing) 
			{
				_disposed = true;
				cleanup();
			} 
			else
			{
				cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		unsafe private void cleanup()
		{
			if (!_disposed)
			{
				if (_ownsData && _dataPtr != null)
				{
					// The byte count is reported only when owned memory is about to be released.
					System.Diagnostics.Trace.WriteLine(String.Format("ByteBuffer is being finalized ({0} bytes)", _length));
				}
				else
				{
					System.Diagnostics.Trace.WriteLine("ByteBuffer is being finalized");
				}
			}
			ResetInternalBuffer();
		}

		/// <summary>
		/// Set by explicit disposal; it only controls whether cleanup writes a trace message.
		/// </summary>
		private bool _disposed;
		private int _length;
		unsafe private byte* _dataPtr;
		private bool _ownsData;
	}

	/// <summary>
	/// Encapsulates a byte array.
	/// </summary>
	public partial class ManagedByteData : IManagedByteData
	{
		public ManagedByteData(byte[] data)
		{
			// The array is stored as given, not copied, so the caller's later writes are visible
			// through Data.
			_data = data;
		}
		
		//Implementation of IManagedByteData
		public virtual byte[] Data
		{
			get
			{
				return _data;
			}
		}

		//Implementation of IByteData
		public virtual int Length
		{
			get
			{
				byte[] temp = _data;
				if (temp != null)
				{
					return temp.Length;
				}
				// After Dispose(true) sets _data to null, Length reports 0.
				GC.KeepAlive(this);

				return 0;
			}
		}

		public virtual IManagedByteData ConvertToManagedByteData()
		{
			return this;
		}

		unsafe public virtual IUnmanagedByteData ConvertToUnmanagedByteData()
		{
			// Allocates an owning buffer the size of the array; the wrapper returned disposes it,
			// so the copy outlives this object.
			IUnmanagedData unmanaged = new ByteBuffer((byte *)Marshal.AllocHGlobal(_data.Length), _data.Length, true);
			byte[] t;
			IntPtr t2 = unmanaged.DataPtr;
			t = _data;
			Marshal.Copy(t, 0, t2, t.Length);

			UnmanagedByteData cached = new UnmanagedByteData(unmanaged);
			GC.KeepAlive(this);
			
			return cached;
		}

		public virtual void CopyTo(int sourceIndex, byte[] destination, int destinationIndex, int length)
		{
			// Buffer.BlockCopy throws if either range runs past its array.
			Buffer.BlockCopy(_data, sourceIndex, destination, destinationIndex, length);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				_data = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void cleanup()
		{
			_data = null;
		}

		private byte[] _data;
	}

	/// <summary>
	/// Encapsulates an unmanaged byte array.
	/// </summary>
    public partial class UnmanagedByteData : IUnmanagedByteData
    {
		/// <summary>
		/// Takes ownership, because cleanup disposes unmanagedData.
		/// </summary>
		public UnmanagedByteData(IUnmanagedData unmanagedData)
		{
			_unmanagedData = unmanagedData;
			_cachedCopy = null;
		}

		/// <summary>
		/// Give access to the underlying unmanaged buffer.
		/// </summary>
		public virtual IUnmanagedData Data
		{
			get
			{
				return _unmanagedData;
			}
		}

		/// <summary>
		/// The length of the underlying buffer.
		/// </summary>
		public virtual int Length
		{
			get
			{
				IUnmanagedData temp = _unmanagedData;
				if (temp != null)
				{
					return temp.Length;
				}
				GC.KeepAlive(this);

				return 0;
			}
		}

		public virtual IManagedByteData ConvertToManagedByteData()
		{
			// Only the first call copies; later calls return the cached array, so writes made to
			// the unmanaged memory afterwards are not reflected in it.
			IManagedByteData t = _cachedCopy;
			if (t != null)
			{
				return t;
			}
			byte[] tt;
			IntPtr t2;
			tt = new byte[_unmanagedData.Length];
			t2 = _unmanagedData.DataPtr;
			Marshal.Copy(t2, tt, 0, tt.Length);
			_cachedCopy = new ManagedByteData(tt);
			GC.KeepAlive(this);

			return _cachedCopy;
		}

		public virtual IUnmanagedByteData ConvertToUnmanagedByteData()
		{
			return this;
		}

		public virtual void CopyTo(int sourceIndex, byte[] destination, int destinationIndex, int length)
		{
			// sourceIndex is a byte offset added to the start pointer; for example, 8 starts the
			// copy at the ninth byte.
			Marshal.Copy(_unmanagedData.DataPtr + sourceIndex, destination, destinationIndex, length);
			GC.KeepAlive(this);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void cleanup() 
		{
			IUnmanagedData temp = _unmanagedData;
			if (temp != null)
			{
				temp.Dispose();
				_unmanagedData = null;
			}
			// Dropping the cache means a copy is never returned after its source has been
			// released.
			_cachedCopy = null;
		}

		private IUnmanagedData _unmanagedData;
		private IManagedByteData _cachedCopy;
    }
}
