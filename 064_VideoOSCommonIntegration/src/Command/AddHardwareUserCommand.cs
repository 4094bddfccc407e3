using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// This command will add a new user to the hardware.
	/// </summary>
	[Serializable]
	[DataContract]
	public class AddHardwareUserCommand: CommonCommandBase
	{
		/// <summary>
		/// Gets the hardware id.
		/// </summary>
		[DataMember]
		public Guid HardwareId { get; private set; }

		/// <summary>
		/// Gets the hardware user.
		/// </summary>
		[DataMember]
		public HardwareUser HardwareUser { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="AddHardwareUserCommand"/> class.
		/// </summary>
		/// <param name="hardwareId">The hardware id.</param>
		/// <param name="hardwareUser">The hardware user.</param>
		public AddHardwareUserCommand(Guid hardwareId, HardwareUser hardwareUser)
		{
			// Neither argument is checked.
			HardwareId = hardwareId;
			// The command holds the caller's HardwareUser instance, so edits made to it before
			// sending are included.
			HardwareUser = hardwareUser;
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

			// The call binds to the overload for this command type.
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
