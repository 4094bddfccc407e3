using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace VideoOS.Platform.Primitives
{
	/// <summary>
	/// A read-only view of native bytes that several buffers share without copying. The bytes live
	/// in one ByteBuffer, which is freed when the last buffer over it is disposed.
	/// </summary>
	public class ReadOnlySharedBuffer : IReadOnlyBuffer, IDisposable
	{
		/// <summary>
		/// Copies length bytes from data into a new native buffer, so the source may be freed as
		/// soon as this returns.
		/// </summary>
		unsafe public ReadOnlySharedBuffer(IntPtr data, ulong length)
		{
			ByteBuffer buffer = new ByteBuffer(checked((int)length));
			Buffer.MemoryCopy(data.ToPointer(), buffer.DataPtr.ToPointer(), length, length);
			_storage = new SharedStorage(buffer);
			_data = (byte*)buffer.DataPtr;
			_length = length;
		}

		/// <summary>
		/// Copies the whole array into a new native buffer. An empty array gives a null Data with
		/// length 0.
		/// </summary>
		unsafe public ReadOnlySharedBuffer(byte[] data)
		{
			ByteBuffer buffer = new ByteBuffer(data);
			_storage = new SharedStorage(buffer);
			_data = (byte*)buffer.DataPtr;
			_length = (ulong)buffer.Length;
		}

		/// <summary>
		/// Another owner of the same bytes: no copy is made, and the bytes stay alive until this
		/// buffer and other are both disposed.
		/// </summary>
		unsafe public ReadOnlySharedBuffer(ReadOnlySharedBuffer other)
			: this(other, other._data, other._length)
		{
		}

		/// <summary>
		/// A view of length bytes at ptr, inside the bytes that parent shares; it keeps those bytes
		/// alive until it is disposed, whatever happens to parent.
		/// </summary>
		unsafe public ReadOnlySharedBuffer(ReadOnlySharedBuffer parent, byte* ptr, ulong length)
		{
			SharedStorage storage = parent._storage;
			if (storage == null)
			{
				throw new ObjectDisposedException(GetType().ToString());
			}
			storage.AddReference();
			_storage = storage;
			_data = ptr;
			_length = length;
			GC.KeepAlive(parent);
		}

		/// <summary>
		/// Pointer to the first byte; null once disposed.
		/// </summary>
		unsafe public byte* Data
		{
			get { return _data; }
		}

		/// <summary>
		/// Number of bytes; 0 once disposed.
		/// </summary>
		public ulong Length
		{
			get { return _length; }
		}

		/// <summary>
		/// Copies count bytes from sourceIndex on into destination at destinationIndex.
		/// </summary>
		unsafe public void CopyTo(ulong sourceIndex, byte[] destination, int destinationIndex, ulong count)
		{
			if (sourceIndex + count > _length)
				throw new ArgumentOutOfRangeException(nameof(count));
			Marshal.Copy(new IntPtr(Data + sourceIndex), destination, destinationIndex, checked((int)count));
		}

		unsafe protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				SharedStorage storage = Interlocked.Exchange(ref _storage, null);
				if (storage != null)
				{
					storage.Release();
				}
				_data = null;
				_length = 0;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The native bytes with a count of the buffers over them.
		/// </summary>
		private sealed class SharedStorage
		{
			public SharedStorage(ByteBuffer buffer)
			{
				_buffer = buffer;
				_references = 1;
			}

			public void AddReference()
			{
				Interlocked.Increment(ref _references);
			}

			public void Release()
			{
				if (Interlocked.Decrement(ref _references) == 0)
				{
					_buffer.Dispose();
				}
			}

			private readonly ByteBuffer _buffer;
			private int _references;
		}

		private SharedStorage _storage;
		unsafe private byte* _data;
		private ulong _length;
	}
}
