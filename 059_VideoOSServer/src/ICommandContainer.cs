using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
	/// <summary>
	/// Container for CommandBase objects, waiting to be executed.
	/// </summary>
	/// <remarks>
	/// This interface is intended for internal use only.
	/// Use  VideoOS.Common.Integration.Command.LocalCommandProcessor for command processing.
	/// </remarks>
	internal interface ICommandContainer
	{
		/// <summary>
		/// Find the CommandBase object belonging to the transaction token and return it to the caller.
		/// </summary>
		/// <param name="token">Transaction token.</param>
		/// <returns>CommandBase object or null.</returns>
		CommandBase GetCommand(Guid token);
	}
}
