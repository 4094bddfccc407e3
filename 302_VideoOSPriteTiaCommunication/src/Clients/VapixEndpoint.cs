using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.PriteTia.Communication.Clients
{
	/// <summary>
	/// VapixEndpoint class.
	/// </summary>
	public class VapixEndpoint : EndpointAddress
	{
		/// <summary>
		/// Creates the endpoint for the services below the given base URI.
		/// </summary>
		/// <param name="baseUri">The base URI.</param>
		public VapixEndpoint(Uri baseUri)
			: base(new Uri(baseUri, new Uri("vapix/services", UriKind.Relative)), new AddressHeader[0])
		{
		}
	}
}
