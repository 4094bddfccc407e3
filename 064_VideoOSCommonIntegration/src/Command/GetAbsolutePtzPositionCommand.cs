using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// The command, which is used for getting the absolute PTZ position
	/// of a device.
	/// </summary>
	[DataContract]
	[Serializable]
	public class GetAbsolutePtzPositionCommand : CommonCommandBase
	{
		/// <summary>
		/// item id to get the absolute position
		/// </summary>
		[DataMember]
		public Guid DeviceId { get; private set; }

		/// <summary>
		/// The only way to set DeviceId, because its setter is private.
		/// </summary>
		public static GetAbsolutePtzPositionCommand Create(Guid deviceId)
		{
			return new GetAbsolutePtzPositionCommand {DeviceId = deviceId};
		}

		/// <summary>
		/// Calls the <see cref="ICommandVisitor.Visit(GetAbsolutePtzPositionCommand)"/> method.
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
		/// Calls the <see cref="ICommandVisitor.Visit(GetAbsolutePtzPositionCommand)"/> method to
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
