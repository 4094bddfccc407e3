/*
 * Defines the arguments that COM clients receive when a system-info XML request completes: the
 * result string, status, user state, the exception and task objects, and server info. Methods
 * report the error as a code, message, stack trace or single string, rethrow it, or return a
 * native wait handle.
 */
using System;
using System.Runtime.InteropServices;
using Calbevia.AxWrapper.Models;

namespace Calbevia.AxWrapper
{
	[ComVisible(true),
	Guid("3c4a516f-f1da-43ae-8351-86ce8df40ee5"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISystemInfoXmlEventArgs
	{
		/// <summary>
		/// DispId 0 is the default member, so a client that reads the object as a plain value gets
		/// this string.
		/// </summary>
		[DispId(0)]
		string ToString();

		[DispId(4096)]
		string Result										{ get; }

		[DispId(4097)]
		object UserState									{ get; set; }

		[DispId(4098)]
		AsyncTaskStatus Status { get; }

		[DispId(4099)]
		bool HasException { get; }

		/// <summary>
		/// Exception and Task are marshaled as COM interface pointers, so clients receive objects
		/// and not managed values.
		/// </summary>
		[DispId(4100)]
		object Exception { [return: MarshalAs(UnmanagedType.Interface)] get; }

		[DispId(4101)]
		object Task { [return: MarshalAs(UnmanagedType.Interface)] get; }

		[DispId(4102)]
		IServerInfo ServerInfo								{ get; }

		[DispId(8193)]
		int GetErrorCode();

		[DispId(8194)]
		string GetErrorMessage();

		[DispId(8195)]
		string GetErrorStackTrace();

		[DispId(8196)]
		string GetErrorString();

		[DispId(8197)]
		void RethrowError();

		[DispId(8198)]
		IntPtr GetNativeWaitHandle();
	}
}
