using System.Collections.Generic;
using System.Linq;

using VideoOS.Platform;
using static VideoOS.Platform.Configuration;
using VideoOS.Platform.Util;
using VideoOS.ServiceHost.Common;

namespace VideoOS.LPR.Plugin.WebService
{
	/// <summary>
	/// Implements interface for accessing certificates for upload connections.
	/// </summary>
	sealed internal class LprPluginCertificateRepository : ICertificateRepository
	{
		private readonly IEnumerable<ServiceURIInfo> _registeredServices;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public LprPluginCertificateRepository()
		{
			var currentSite = EnvironmentManager.Instance.CurrentSite;
			var serverId = currentSite.ServerId;
			_registeredServices = ServiceUtil.GetRegisteredServiceUriInfo(MAPServiceId, serverId);
		}

		/// <summary>
		/// Paramater constructor used for testing.
		/// </summary>
		/// <param name="registeredServices">Registered services from the site.</param>
		public LprPluginCertificateRepository(IEnumerable<ServiceURIInfo> registeredServices)
		{
			_registeredServices = registeredServices;
		}

		/// <inheritdoc cref="ICertificateRepository.HasCertificate" />
		public bool HasCertificate
		{
			// Evaluated again on each read against the service list captured at construction.
			get { return GetEventServerHasCertificate(); }
		}

		private bool GetEventServerHasCertificate()
		{
			// True only when every registered URI uses https. With no services or no URIs it
			// returns true, and a URI string that cannot be parsed throws.
			return _registeredServices.SelectMany(r => r.UriArray).Select(u => new System.Uri(u)).All(uri => uri.Scheme == System.Uri.UriSchemeHttps);
		}
	}
}
