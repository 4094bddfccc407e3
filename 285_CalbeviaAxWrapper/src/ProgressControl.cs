using System;
using System.Windows.Forms;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// The panel that covers the video while a long action runs; its owner shows and hides it as
	/// an action starts and finishes.
	/// </summary>
	internal class ProgressControl : UserControl
	{
		public event EventHandler<ProgressActionArgs> ActionStarting;

		public event EventHandler<ProgressActionArgs> ActionRunning;

		public event EventHandler<ProgressActionArgs> ActionFinished;
	}

	/// <summary>
	/// An action of a <see cref="IProgressWorker"/> and the state it was started with.
	/// </summary>
	internal class ProgressActionArgs : EventArgs
	{
		public ProgressActionArgs(object userState)
		{
			UserState = userState;
		}

		public object UserState { get; private set; }
	}
}
