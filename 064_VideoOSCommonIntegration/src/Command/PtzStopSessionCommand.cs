using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// The command, which is used for stopping an ongoing PTZ session.
	/// </summary>
	[DataContract]
	[Serializable]
	public class PtzStopSessionCommand : CommonCommandBase
	{
		/// <summary>
		/// Only this factory sets DeviceId and UserToken, since both setters are private.
		/// </summary>
		public static PtzStopSessionCommand Create(Guid deviceId, string userToken)
		{
			return new PtzStopSessionCommand {DeviceId = deviceId, UserToken = userToken};
		}

		/// <summary>
		/// The DeviceId of the element that the command applies to.
		/// </summary>
		[DataMember]
		public Guid DeviceId { get; private set; }

		/// <summary>
		/// The user token identifying who holds the PTZ session; stored as passed, null included.
		/// </summary>
		[DataMember]
		public string UserToken { get; private set; }

		/// <summary>
		/// Calls the <see cref="ICommandVisitor.Visit(PtzStopSessionCommand)"/> method.
		/// </summary>
		/// <param name="visitor">
		/// The visitor of the object.
		/// </param>
		public override void Accept(ICommandVisitor visitor)
		{
			if (visitor == null)
				throw new ArgumentNullException("visitor");
			visitor.Visit(this);
		}

		/// <summary>
		/// Calls the <see cref="ICommandVisitor.Visit(PtzStopSessionCommand)"/> method to
		/// complete the requests.
		/// </summary>
		/// <param name="visitor">
		/// The visitor of the object.
		/// </param>
		/// <returns>
		/// Task completing the execution of the request.
		/// </returns>
		public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
		{
			if (visitor == null)
				throw new ArgumentNullException("visitor");

			await visitor.Visit(this);
		}
	}
}
