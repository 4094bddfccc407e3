/*
 * Defines the arguments of a completion event for COM clients: whether the task was cancelled, its
 * error, user state, task object, result and command, plus RaiseExceptionIfNecessary.
 */
using System.Runtime.InteropServices;
using Calbevia.AxWrapper.Models;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// Signature for the Done event with or without result.
	/// </summary>
	[ComVisible(true),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ITaskCompletedEventArgs
	{
		/// <summary>
		/// DispId 0 makes ToString the default member that a client reads when it uses the object
		/// as a value.
		/// </summary>
		[DispId(0)]
		string ToString();

		[DispId(1)]
		bool Cancelled									{ get; }

		/// <summary>
		/// Error and Task are returned as COM interface pointers.
		/// </summary>
		[DispId(2)]
		object Error									{ [return: MarshalAs(UnmanagedType.Interface)] get; }

		[DispId(3)]
		object UserState								{ get; }

		[DispId(4)]
		object Task										{ [return: MarshalAs(UnmanagedType.Interface)] get; }

		[DispId(4096)]
		object Result									{ get; }

		[DispId(4097)]
		string Command									{ get; }

		[DispId(8192)]
		void RaiseExceptionIfNecessary();
	}
}
