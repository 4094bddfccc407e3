using System;
using System.Collections;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Collection of Command objects.
	/// </summary>
	[Serializable]
	public class CommandCollection : CollectionBase 
	{
		/// <summary>
		/// Gets an list object to be used for synchronization.
		/// </summary>
		public virtual object SyncRoot 
		{
			get 
			{
				// Returns the inner list's lock object, so other code that locks on it is
				// synchronized with this collection.
				return InnerList.SyncRoot;
			}
		}

		/// <summary>
		/// Gets or sets the value at a specified index for the collection
		/// </summary>
		public CommandBase this[int index]  
		{
			get  
			{
				return ((CommandBase)(List[index]));
			}
			set  
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Add command
		/// </summary>
		/// <param name="value"></param>
		/// <returns>The index of the newly added command.</returns>
		public int Add(CommandBase value)  
		{
			return(List.Add(value));
		}

		/// <summary>
		/// Add range of commands
		/// </summary>
		/// <param name="values"></param>
		public void AddRange(CommandBase[] values)
		{
			// Writes straight to InnerList, so OnValidate is not called and items that are not
			// CommandBase, or null items, are not rejected here.
			this.InnerList.AddRange(values);
		}

		/// <summary>
		///Return the index of command in collection.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int IndexOf(CommandBase value)  
		{
			return(List.IndexOf(value));
		}

		/// <summary>
		/// Insert command to specific index
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void Insert(int index, CommandBase value)  
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Remove specific command
		/// </summary>
		/// <param name="value"></param>
		public void Remove(CommandBase value)  
		{
			List.Remove(value);
		}
    
		/// <summary>
		/// Find if the command contained in collection
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool Contains(CommandBase value)  
		{
			// If value is not of type Command, this will return false.
			return(List.Contains(value));
		}
    
		/// <summary>
		/// Validate command is type of Command
		/// </summary>
		/// <param name="value"></param>
		protected override void OnValidate(Object value)  
		{
			base.OnValidate(value);
			// Runs for List operations only, so non-commands are caught there but not on AddRange.
			if (!(value is CommandBase))
				throw new ArgumentException("value must be of type Command.", "value");
		}
	}

	/// <summary>
	/// Command carrying a collection of commands that are processed synchronously.
	/// </summary>
	[Serializable]
	public class ProcessCommandsSyncCommand : CommandBase
	{
		private CommandCollection commands = new CommandCollection();

		/// <summary>
		/// Create an empty ProcessCommandsSyncCommand.
		/// </summary>
		public ProcessCommandsSyncCommand()
		{
		}

		/// <summary>
		/// Create a ProcessCommandsSyncCommand holding the specified commands.
		/// </summary>
		/// <param name="commands"></param>
		public ProcessCommandsSyncCommand(CommandBase[] commands)
		{
			// A null array makes AddRange throw.
			this.commands.AddRange(commands);
		}

		/// <summary>
		/// The commands to process.
		/// </summary>
		public CommandCollection Commands
		{
			get { return commands; }
		}

		/// <summary>
		/// Create response.
		/// </summary>
		/// <param name="response"></param>
		/// <returns></returns>
		public override ResponseBase ResponseMapper(ResponseBase response)
		{
			return new ProcessCommandsSyncResponse(response);
		}
	}

	/// <summary>
	/// Response to <see cref="ProcessCommandsSyncCommand"/>.
	/// </summary>
	[Serializable]
	public class ProcessCommandsSyncResponse : ResponseBase
	{
		private ResponseBase response;

		/// <summary>
		/// Create ProcessCommandsSyncResponse.
		/// </summary>
		/// <param name="response"></param>
		public ProcessCommandsSyncResponse(ResponseBase response)
		{
			this.response = response;
		}

		/// <summary>
		/// Nested ResponseBase
		/// </summary>
		public ResponseBase Response
		{
			[System.Diagnostics.DebuggerStepThrough]
			get{return response;}
		}

		/// <summary>
		/// General information about this ResponseBase-object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string result = GetType().Name;
			if (response != null)
			{
				result += " -> " + response.ToString();
			}
			return result;
		}
	}

	/// <summary>
	/// Handler for <see cref="ProcessCommandsSyncCommand"/>.
	/// </summary>
	public class ProcessCommandsSyncCommandHandler : ICommandHandler
	{
		/// <summary>
		/// Create ProcessCommandsSyncCommandHandler.
		/// </summary>
		public ProcessCommandsSyncCommandHandler()
		{
		}

		/// <summary>
		/// Returns this handler.
		/// </summary>
		/// <returns></returns>
		public ICommandHandler Clone()
		{
			// The handler keeps no state, so the same instance is returned instead of a copy.
			return this;
		}

		/// <summary>
		/// Processes each of the nested commands synchronously.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="responseSink"></param>
		public void Execute(CommandBase command, IResponseSink responseSink)
		{
			ProcessCommandsSyncCommand syncCommand = command as ProcessCommandsSyncCommand;
			if (syncCommand == null)
			{
				// The handler is only meant for ProcessCommandsSyncCommand; any other command is a
				// wiring error.
				throw new ApplicationException("Command/Command handler type mismatch");
			}
			// Commands are processed one after another in collection order; an exception in one
			// stops the rest.
			foreach (CommandBase nestedCommand in syncCommand.Commands)
			{
				responseSink.ProcessSync(nestedCommand, true);
			}
		}
	}
}
