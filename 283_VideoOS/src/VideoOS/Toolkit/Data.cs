using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// Base of the managed records: holds the engine's record, which Dispose releases.
	/// </summary>
	public class Data : IData
	{
		protected unsafe NmToolkit.ImData* m_DataPtr;

		public unsafe Data(NmToolkit.ImData* data)
		{
			if (data == null)
			{
				throw new ArgumentNullException(nameof(data));
			}
			m_DataPtr = data;
		}

		/// <summary>
		/// Wraps a record from the engine in the managed class of its kind.
		/// </summary>
		internal static unsafe Data Create(NmToolkit.ImData* data)
		{
			switch (NmToolkit.Engine.GetDataKind(data))
			{
				case NmToolkit.DataKind.Image: return new Image(data);
				case NmToolkit.DataKind.Vector: return new MediaDataVector(data);
				default: return new MediaData(data);
			}
		}

		public unsafe DateTime BeginTimeStamp
		{
			get
			{
				CheckNotDisposed();
				return NmToolkit.Engine.GetBeginTime(m_DataPtr);
			}
		}

		public unsafe DateTime EndTimeStamp
		{
			get
			{
				CheckNotDisposed();
				return NmToolkit.Engine.GetEndTime(m_DataPtr);
			}
		}

		public unsafe IProperty GetProperty(string name)
		{
			CheckNotDisposed();
			return Property.Create(name, NmToolkit.Engine.GetProperty(m_DataPtr, name));
		}

		/// <summary>
		/// The engine's records carry no header of their own, so this is the body.
		/// </summary>
		public unsafe byte[] GetData()
		{
			CheckNotDisposed();
			return NmToolkit.Engine.GetBody((NmToolkit.ImMediaData*)m_DataPtr);
		}

		protected unsafe void CheckNotDisposed()
		{
			if (m_DataPtr == null)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
		}

		/// <summary>
		/// Releases the engine's record; a second call does nothing.
		/// </summary>
		public unsafe void Dispose()
		{
			NmToolkit.ImData* data = m_DataPtr;
			m_DataPtr = null;
			NmToolkit.Engine.ReleaseData(data);
		}
	}
}
