using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// A user of a hardware.
	/// </summary>
	[Serializable]
	[DataContract]
	public class HardwareUser
	{
		/// <summary>
		/// Gets or sets the user id.
		/// </summary>
		[DataMember]
		public string UserId { get; set; }

		/// <summary>
		/// Gets or sets the user name.
		/// </summary>
		[DataMember]
		public string UserName { get; set; }

		/// <summary>
		/// Gets or sets the user password.
		/// </summary>
		[DataMember]
		public string UserPassword { get; set; }

		/// <summary>
		/// Gets or sets the user level.
		/// </summary>
		[DataMember]
		public HardwareUserLevel UserLevel { get; set; }

		/// <summary>
		/// Gets or sets the user level as a string. This parameter should be used when the user level label is not known on the recording server.
		/// </summary>
		[DataMember]
		public String UserLevelString { get; set; }

		/// <summary>
		/// Gets or sets the name of the user level.
		/// </summary>
		public string UserLevelLabel { get; set; }

		/// <summary>
		/// Gets the user name and user level as a string.
		/// </summary>
		public string UserNameAndUserLevel => $"{UserName} ({UserLevelLabel}{UserLevelString})";

		/// <summary>
		/// Initializes a new instance of the <see cref="HardwareUser"/> class.
		/// </summary>
		public HardwareUser()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HardwareUser"/> class.
		/// </summary>
		/// <param name="user">The user.</param>
		public HardwareUser(HardwareUser user)
		{
			// Copying from null is rejected instead of producing an empty user.
			if (user == null)
			{
				throw new ArgumentNullException(nameof(user));
			}

			// UserLevelLabel is not copied, so a copy has a null label and UserNameAndUserLevel
			// shows only UserLevelString. Example: a copy named "op" with level string "admin"
			// shows "op (admin)".
			UserId = user.UserId;
			UserName = user.UserName;
			// The password is copied as the same string reference; strings are immutable, so the
			// copies cannot affect each other.
			UserPassword = user.UserPassword;
			UserLevel = user.UserLevel;
			UserLevelString = user.UserLevelString;
		}
	}

	/// <summary>
	/// This command will get a all users of hardware.
	/// </summary>
	[Serializable]
	[DataContract]
	public class GetHardwareUsersCommand: CommonCommandBase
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
		/// Initializes a new instance of the <see cref="GetHardwareUsersCommand"/> class.
		/// </summary>
		/// <param name="hardwareId">The hardware id.</param>
		public GetHardwareUsersCommand(Guid hardwareId)
		{
			// RescheduledTimes starts at zero and is publicly settable, so it can be raised each
			// time the command is deferred. Being a DataMember, the count travels with the
			// command.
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
