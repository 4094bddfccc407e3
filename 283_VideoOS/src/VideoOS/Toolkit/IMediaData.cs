using System;

namespace VideoOS.Toolkit
{
	public interface IMediaData : IData
	{
		/// <summary>
		/// The media body without its header.
		/// </summary>
		byte[] GetMediaBody();

		/// <summary>
		/// The whole record, header and body.
		/// </summary>
		byte[] GetData();

		/// <summary>
		/// The record in native memory, valid until the record is disposed.
		/// </summary>
		IntPtr GetNativeData(out ulong length);
	}
}
