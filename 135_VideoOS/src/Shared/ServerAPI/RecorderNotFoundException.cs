using System;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.Shared.ServerAPI
{
	/// <summary>
	/// Exception thrown when trying to connect to a recoder and fails
	/// </summary>
	public class RecorderNotFoundException : Exception
	{

		/// <summary>
		/// Explicit create
		/// </summary>
		/// <param name="message">Error message</param>
		public RecorderNotFoundException([NotNull] string message) : base(message)
		{

		}

	}
}
