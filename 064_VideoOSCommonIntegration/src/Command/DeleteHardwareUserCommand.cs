using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// This command will delete a hardware user.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DeleteHardwareUserCommand: CommonCommandBase
	{
		/// <summary>
		/// Gets the hardware id.
		/// </summary>
		[DataMember]
		public Guid HardwareId { get; private set; }

		/// <summary>
		/// Gets the user name
		/// </summary>
		[DataMember]
		public string UserName { get; private set; }


		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteHardwareUserCommand"/> class.
		/// </summary>
		/// <param name="hardwareId">The hardware id.</param>
		/// <param name="userName">The user name of the user that should be deleted.</param>
		public DeleteHardwareUserCommand(Guid hardwareId, string userName)
		{
			// The user to delete is identified by name alone. The name is stored as given, with no
			// null check.
			HardwareId = hardwareId;
			UserName = userName;
		}

		/// <summary>
		/// When implemented by a class, executes the strongly typed code indirectly
		/// so the handler can call the method that is appropriate for the command type.
		/// (See http://en.wikipedia.org/wiki/Visitor_pattern).
		/// <seealso cref="Message.Message.Accept(IMessageVisitor)"/>
		/// </summary>
		/// <param name="visitor">The visitor that will accept this message.</param>
		public override void Accept(ICommandVisitor visitor)
		{
			// A null visitor throws before dispatch.
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			// The call binds to the Visit overload for this command type.
			visitor.Visit(this);
		}

		/// <inheritdoc />
		public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
		{
			// The exception reaches the caller through the returned task.
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			await visitor.Visit(this);
		}
	}
}
