using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	[DataContract]
	[Serializable]
	public sealed class ReleasePtzSessionResponse : CommonResponseBase
	{
		/// <summary>
		/// Create is the only way to build an instance outside the class, because the constructor
		/// is private.
		/// </summary>
		public static ReleasePtzSessionResponse Create(PtzSessionInfo ptzSessionInfo)
		{
			return new ReleasePtzSessionResponse {PtzSessionInfo = ptzSessionInfo};
		}

		[DataMember]
		public PtzSessionInfo PtzSessionInfo { get; set; }

		private ReleasePtzSessionResponse()
		{
		}

		public override string ToString()
		{
			// Returns only the type name; the wrapped PtzSessionInfo is not included.
			return GetType().Name;
		}

		/// <summary>
		/// Sends itself to the ReleasePtzSessionResponse overload of the visitor, and throws on a
		/// null visitor.
		/// </summary>
		public override void Accept(ICommonResponseVisitor visitor)
		{
			if (visitor == null)
				throw new ArgumentNullException("visitor");
			visitor.Visit(this);
		}

		public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
		{
			if (visitor == null)
				throw new ArgumentNullException("visitor");
			await visitor.Visit(this);
		}
	}
}
