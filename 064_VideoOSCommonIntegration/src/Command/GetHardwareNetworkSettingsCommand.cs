using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// This command will get Hardware network settings.
	/// </summary>
	[Serializable]
	[DataContract]
	public class GetHardwareNetworkSettingsCommand: CommonCommandBase
	{
		/// <summary>
		/// Gets the hardware id.
		/// </summary>
		[DataMember]
		public Guid HardwareId { get; private set; }

		/// <summary>
		/// Gets or sets a counter to keep track of number of times command was executed, but not started due to one or more recordingservers off line.
		/// </summary>
		[DataMember]
		public int RescheduledTimes { get; set; }

		/// <summary>
		/// How often the command is run again while the hardware is not started (the recorder retries
		/// every 5 seconds: a minute in all).
		/// </summary>
		public const int MaxReschedule = 12;

		/// <summary>
		/// Initializes a new instance of the <see cref="GetHardwareNetworkSettingsCommand"/> class.
		/// </summary>
		/// <param name="hardwareId">The hardware id.</param>
		public GetHardwareNetworkSettingsCommand(Guid hardwareId)
		{
			// RescheduledTimes starts at zero. It is a settable DataMember, so a deferral count
			// survives serialization.
			HardwareId = hardwareId;
			RescheduledTimes = 0;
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
