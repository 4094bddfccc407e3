using System;

namespace VideoOS.Toolkit
{
	public partial class MediaData
	{
		public unsafe byte[] GetMediaBody()
		{
			CheckNotDisposed();
			return NmToolkit.Engine.GetBody(m_MediaData);
		}

		/// <summary>
		/// The engine's records carry no header of their own, so this is the body.
		/// </summary>
		public byte[] GetData()
		{
			return GetMediaBody();
		}

		public unsafe IntPtr GetNativeData(out ulong length)
		{
			CheckNotDisposed();
			return NmToolkit.Engine.GetBodyPointer(m_MediaData, out length);
		}
	}
}
