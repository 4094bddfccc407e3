using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// A record handed out by a toolkit. The receiver disposes it.
	/// </summary>
	public interface IData : IDisposable
	{
		DateTime BeginTimeStamp { get; }

		DateTime EndTimeStamp { get; }

		/// <summary>
		/// The record property of that name, or null when the record has none.
		/// </summary>
		IProperty GetProperty(string name);

		/// <summary>
		/// The whole record as the engine holds it.
		/// </summary>
		byte[] GetData();
	}
}
