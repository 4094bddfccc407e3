using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	[DataContract]
	[Serializable]
	public class PtzReleaseSessionCommand : CommonCommandBase
	{
		public static PtzReleaseSessionCommand Create(Guid deviceId, string userToken)
		{
			// Sets the private-setter properties; no other constructor is exposed besides the
			// implicit default.
			return new PtzReleaseSessionCommand() {DeviceId = deviceId, UserToken = userToken};
		}

		/// <summary>
		/// The DeviceId of the element that the command applies to.
		/// </summary>
		[DataMember]
		public Guid DeviceId { get; private set; }

		[DataMember]
		public string UserToken { get; private set; }

		/// <summary>
		/// Calls the <see cref="ICommandVisitor.Visit(PtzReleaseSessionCommand)"/> method.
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
		/// Calls the <see cref="ICommandVisitor.Visit(PtzReleaseSessionCommand)"/> method to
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
