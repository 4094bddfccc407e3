/*
 * Wraps a WCF service-registration client so that IServiceRegistration callers share one lazily
 * opened connection, which is rebuilt once after a communication failure. Url, Credentials and
 * IsBasicUser must be set before the first call, because Connect reads them to build the binding,
 * SPN identity and credentials through ServiceApiSvcHelper. Every operation runs through
 * CallWithRetry or CallWithRetryVoid. These connect on demand and rethrow service faults; on a
 * broken or disposed channel they close, reconnect and try the call exactly once more. GetServices
 * also converts the wire ServiceInfo records into the platform's own ServiceInfo type.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.Threading;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Util.Svc
{
	class ServiceRegistrationApiSvcDecorator : IServiceRegistration, IDisposable
	{
		/// <summary>
		/// Null means not connected; CloseConnection resets it and the next call reconnects.
		/// </summary>
		private ServiceRegistrationServiceClient _serviceRegistrationService;

		internal virtual bool IsBasicUser { get; set; }
		internal virtual ICredentials Credentials { get; set; }
		public string Url { get; set; }

		/// <see cref="IServiceRegistration"/>
		public string GetServiceData(Guid instance)
		{
			return CallWithRetry(client => client.GetServiceData(instance));
		}
		
		/// <see cref="IServiceRegistration"/>
		public VideoOS.Platform.Util.ServiceInfo[] GetServices()
		{
			var services = CallWithRetry(client => client.GetServices());
			var newInfos = new List<VideoOS.Platform.Util.ServiceInfo>();
			foreach (var service in services)
			{
				newInfos.Add(new VideoOS.Platform.Util.ServiceInfo
				{
					type = service.type,
					description = service.description,
                    endpointDefinitions = service.endpointdefinition, 
                    endpoints = new ArrayOfEndpointDefinition(service.ServiceEndpoints),
					instance = service.instance,
					name = service.name,
					trusted = service.trusted,
					uri = new ArrayOfString(service.uri),
				});

			}
			return newInfos.ToArray();
		}

		/// <see cref="IServiceRegistration"/>
		bool IServiceRegistration.SetServiceData(Guid instance, string serviceData)
		{
			return CallWithRetry(client => client.SetServiceData(instance, serviceData));
		}

		/// <see cref="IServiceRegistration"/>
		void IServiceRegistration.UnregisterService(Guid instance)
		{
			// The lambda reads the field when it runs, so a retry after reconnecting uses the new
			// client, just as the other calls receive the current client as an argument.
			CallWithRetryVoid(() => _serviceRegistrationService.UnregisterService(instance));
		}
		
		/// <see cref="IServiceRegistration"/>
		bool IServiceRegistration.RegisterService(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData)
		{
			return CallWithRetry(client => client.RegisterService(type, instance, uri.ToArray(), name, description, customData));
		}

		/// <see cref="IServiceRegistration"/>
		bool IServiceRegistration.RegisterServiceWithEndpoints(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData, string endpointDefinitions)
		{
            return CallWithRetry(client => client.RegisterServiceWithEndpoints(type, instance, uri.ToArray(), name, description, customData, endpointDefinitions));
		}
		
		/// <see cref="IDisposable"/>
		public void Dispose()
		{
			CloseConnection();
		}
		
		private void Connect()
		{
			var uri = new UriBuilder(Url).Uri;
		    _serviceRegistrationService = GetClient(uri, Credentials, IsBasicUser);
			_serviceRegistrationService.InnerChannel.Open();
			// 1,000,000 ticks of 100 ns each is 100 ms; the loop polls every 5 ms and stops after
			// that time even if the client is still Opening.
			long end = DateTime.Now.Ticks + 1000000;
			while (DateTime.Now.Ticks < end && _serviceRegistrationService.State == CommunicationState.Opening)
				Thread.Sleep(5);
		}

	    internal virtual ServiceRegistrationServiceClient GetClient(Uri url, ICredentials credentials, bool isBasicUser)
	    {
	        var binding = ServiceApiSvcHelper.GetBinding(credentials, url, isBasicUser);

	        string spn = SpnFactory.GetSpn(url);

	        // The endpoint identity carries an SPN derived from the URL, which Windows
	        // authentication checks against the server.
	        EndpointAddress ea = new EndpointAddress(url, new SpnEndpointIdentity(spn));
	        var client = new ServiceRegistrationServiceClient(binding, ea);
			if (isBasicUser)
			{
				// For basic users, the server certificate must chain to a trusted root.
				client.ClientCredentials.ServiceCertificate.SslCertificateAuthentication = new System.ServiceModel.Security.X509ServiceCertificateAuthentication()
				{
					CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust
				};
			}
	        ServiceApiSvcHelper.SetCredentials(client.ClientCredentials, credentials, url, isBasicUser);
	        return client;
	    }

		/// <summary>
		/// Disconnect
		/// </summary>
		protected internal virtual void CloseConnection()
		{
			try
			{
				if (_serviceRegistrationService != null)
					_serviceRegistrationService.Close();
			}
			catch
			{
				// If Close throws, Abort tears the channel down without a graceful close; the
				// field is then cleared either way.
				_serviceRegistrationService.Abort();
			}
			_serviceRegistrationService = null;
		}

		private TResult CallWithRetry<TResult>(Func<ServiceRegistrationServiceClient, TResult> call)
		{
			try
			{
				if (_serviceRegistrationService == null)
					Connect();
				
				var result = call(_serviceRegistrationService);
				return result;
			}
			catch (FaultException)
			{
				throw;
			}
			catch (CommunicationException)
			{
				CloseConnection();
				Connect();
				// There is only one retry; if the reconnect or the second call fails, that
				// exception reaches the caller.
				return call(_serviceRegistrationService);
			}
			catch (ObjectDisposedException)
			{
				CloseConnection();
				Connect();
				return call(_serviceRegistrationService);
			}
		}

		private void CallWithRetryVoid(Action call)
		{
			try
			{
				if (_serviceRegistrationService == null)
					Connect();

				call();
			}
			catch (FaultException)
			{
				throw;
			}
			catch (CommunicationException)
			{
				CloseConnection();
				Connect();
				call();
			}
			catch (ObjectDisposedException)
			{
				CloseConnection();
				Connect();
				call();
			}
		}
	}
}
