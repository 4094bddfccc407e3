using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// The end of a command or a background task: its result or error, whether it was cancelled,
	/// and the command's name and properties or the caller's state.
	/// </summary>
	[ComVisible(true)]
	[Guid("f1c7a4e9-2b5d-4f83-9e06-8d3b6a2c5e71")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(ITaskCompletedEventArgs))]
	public class TaskCompletedEventArgs : AsyncCompletedEventArgs, ITaskCompletedEventArgs
	{
		public TaskCompletedEventArgs(object result, Exception exception)
			: this(result, exception, false, null)
		{
		}

		public TaskCompletedEventArgs(object result, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			Result = result;
		}

		public TaskCompletedEventArgs(string command, Task task, object result, Exception exception, bool cancelled, object userState)
			: this(result, exception, cancelled, userState)
		{
			Command = command;
			Task = task;
		}

		public object Result { get; private set; }

		public string Command { get; private set; }

		public Task Task { get; private set; }

		public new void RaiseExceptionIfNecessary()
		{
			base.RaiseExceptionIfNecessary();
		}

		object ITaskCompletedEventArgs.Error
		{
			get { return Error; }
		}

		object ITaskCompletedEventArgs.Task
		{
			get { return Task; }
		}
	}
}
