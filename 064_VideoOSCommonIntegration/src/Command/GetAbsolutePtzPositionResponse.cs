using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// The response, which is used for signaling 
	/// the successful processing of the <see cref="GetAbsolutePtzPositionCommand"/> request.
	/// </summary>
	[DataContract]
	[Serializable]
	public sealed class GetAbsolutePtzPositionResponse : CommonResponseBase
	{
		/// <summary>
		/// Stores pan, tilt and zoom unchanged; this code applies no range or unit conversion.
		/// </summary>
		public static GetAbsolutePtzPositionResponse Create(Guid deviceId, double pan, double tilt, double zoom)
		{
			return new GetAbsolutePtzPositionResponse {Pan = pan, Tilt = tilt, Zoom = zoom, DeviceId = deviceId};
		}

		[DataMember]
		public double Pan { get; set; }

		[DataMember]
		public double Tilt { get; set; }

		[DataMember]
		public double Zoom { get; set; }

		[DataMember]
		public Guid DeviceId { get; set; }

		/// <summary>
		/// The constructor is private, so instances come only from Create or from deserialisation.
		/// </summary>
		private GetAbsolutePtzPositionResponse()
		{
		}

		public override string ToString()
		{
			// The type name alone; the position values are not included.
			return GetType().Name;
		}

		/// <summary>
		/// Calls the <see cref="ICommonResponseVisitor.Visit(GetAbsolutePtzPositionResponse)"/> method.
		/// </summary>
		/// <param name="visitor">
		/// The visitor of the object.
		/// </param>
		public override void Accept(ICommonResponseVisitor visitor)
		{
			if (visitor == null)
				throw new ArgumentNullException("visitor");
			visitor.Visit(this);
		}

		/// <summary>
		/// Calls the <see cref="ICommonResponseVisitor.Visit(GetAbsolutePtzPositionResponse)"/> method 
		/// to complete the requests.
		/// </summary>
		/// <param name="visitor">
		/// The visitor of the object.
		/// </param>
		/// <returns>
		/// Task completing the execution of the request.
		/// </returns>
		public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
		{
			if (visitor == null)
				throw new ArgumentNullException("visitor");
			await visitor.Visit(this);
		}
	}
}
