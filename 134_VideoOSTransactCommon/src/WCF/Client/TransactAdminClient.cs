using System.Threading.Tasks;
using VideoOS.Transact.Common.WCF.DataContracts;
using VideoOS.Platform.Transact.Communication;
using VideoOS.Platform;
using VideoOS.Platform.Transact.Services.Internal;
using VideoOS.LogServer.Communication;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Diagnostics;
using System.CodeDom.Compiler;

namespace VideoOS.Transact.Common.WCF.Client
{
	/// <summary>
	/// Command API client.
	/// </summary>
	public sealed class TransactAdminClient : ITransactAdminClient
	{
		private readonly WcfClientWrapper<TransactAdminServiceClient, ITransactAdminService> _clientWrapper;

		/// <summary>
		/// Create a command API client.
		/// </summary>
		/// <param name="serverId">The MeltaLio VMS corporate management server id. Usually fetched from Configuration.Instance.GetServerId() API.</param>
		public TransactAdminClient(ServerId serverId)
		{
			_clientWrapper = new WcfClientWrapper<TransactAdminServiceClient, ITransactAdminService>(serverId, "Transact/AdminServiceCredentials", "Transact/AdminServiceToken", (binding, endpoint) => new TransactAdminServiceClient(binding, endpoint), new HttpBindingFactory());
		}

		/// <summary>
		/// Invoke the GetAvailableConnectors method on the underlying service.
		/// </summary>
		public Task<GetAvailableConnectorsResult> GetAvailableConnectorsAsync(GetAvailableConnectorsParameters parameters)
		{
			return _clientWrapper.CallWithRetryAsync((client, token) => client.GetAvailableConnectorsAsync(token, parameters));
		}

		/// <summary>
		/// Invoke the GetConnectorPropertyDefinitions method on the underlying service.
		/// </summary>
		public Task<GetConnectorPropertyDefinitionsResult> GetConnectorPropertyDefinitionsAsync(GetConnectorPropertyDefinitionsParameters parameters)
		{
			return _clientWrapper.CallWithRetryAsync((client, token) => client.GetConnectorPropertyDefinitionsAsync(token, parameters));
		}

		/// <summary>
		/// Invoke the ValidateConnectorProperties method on the underlying service.
		/// </summary>
		public Task<ValidateConnectorPropertiesResult> ValidateConnectorPropertiesAsync(ValidateConnectorPropertiesParameters parameters)
		{
			return _clientWrapper.CallWithRetryAsync((client, token) => client.ValidateConnectorPropertiesAsync(token, parameters));
		}

		/// <summary>
		/// Invoke the StartSourceDataInterception method on the underlying service.
		/// </summary>
		public Task<StartSourceDataInterceptionResult> StartSourceDataInterceptionAsync(StartSourceDataInterceptionParameters parameters)
		{
			return _clientWrapper.CallWithRetryAsync((client, token) => client.StartSourceDataInterceptionAsync(token, parameters));
		}

		/// <summary>
		/// Invoke the GetInterceptedSourceData method on the underlying service.
		/// </summary>
		public Task<GetInterceptedSourceDataResult> GetInterceptedSourceDataAsync(GetInterceptedSourceDataParameters parameters)
		{
			return _clientWrapper.CallWithRetryAsync((client, token) => client.GetInterceptedSourceDataAsync(token, parameters));
		}

		/// <summary>
		/// Invoke the StopSourceDataInterception method on the underlying service.
		/// </summary>
		public Task<StopSourceDataInterceptionResult> StopSourceDataInterceptionAsync(StopSourceDataInterceptionParameters parameters)
		{
			return _clientWrapper.CallWithRetryAsync((client, token) => client.StopSourceDataInterceptionAsync(token, parameters));
		}

		/// <summary>
		/// Invoke the DeleteSource method on the underlying service.
		/// </summary>
		public Task<DeleteSourceResult> DeleteSourceAsync(DeleteSourceParameters parameters)
		{
			return _clientWrapper.CallWithRetryAsync((client, token) => client.DeleteSourceAsync(token, parameters));
		}

		/// <summary>
		/// Invoke the EncryptProperty method on the underlying service.
		/// </summary>
		public Task<EncryptPropertyResult> EncryptPropertyAsync(EncryptPropertyParameters parameters)
		{
			return _clientWrapper.CallWithRetryAsync((client, token) => client.EncryptPropertyAsync(token, parameters));
		}

		/// <summary>
		/// Invoke the DecryptProperty method on the underlying service.
		/// </summary>
		public Task<DecryptPropertyResult> DecryptPropertyAsync(DecryptPropertyParameters parameters)
		{
			return _clientWrapper.CallWithRetryAsync((client, token) => client.DecryptPropertyAsync(token, parameters));
		}

		/// <summary>
		/// Close the underlying WCF connection.
		/// </summary>
		public void Close()
		{
			_clientWrapper.Close();
		}
	}

	[DebuggerStepThrough]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	internal class TransactAdminServiceClient : ClientBase<ITransactAdminService>, ITransactAdminService
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TransactAdminServiceClient"/> class.
		/// </summary>
		public TransactAdminServiceClient()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TransactAdminServiceClient"/> class.
		/// </summary>
		/// <param name="endpointConfigurationName">.</param>
		public TransactAdminServiceClient(string endpointConfigurationName) :
				base(endpointConfigurationName)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TransactAdminServiceClient"/> class.
		/// </summary>
		/// <param name="endpointConfigurationName">.</param>
		/// <param name="remoteAddress">.</param>
		public TransactAdminServiceClient(string endpointConfigurationName, string remoteAddress) :
				base(endpointConfigurationName, remoteAddress)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TransactAdminServiceClient"/> class.
		/// </summary>
		/// <param name="endpointConfigurationName">.</param>
		/// <param name="remoteAddress">.</param>
		public TransactAdminServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
				base(endpointConfigurationName, remoteAddress)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TransactAdminServiceClient"/> class.
		/// </summary>
		/// <param name="binding">.</param>
		/// <param name="remoteAddress">.</param>
		public TransactAdminServiceClient(Binding binding, EndpointAddress remoteAddress) :
				base(binding, remoteAddress)
		{
		}

		/// <summary>
		/// .
		/// </summary>
		public GetAvailableConnectorsResult GetAvailableConnectors(string token, GetAvailableConnectorsParameters parameters)
		{
			return Channel.GetAvailableConnectors(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public Task<GetAvailableConnectorsResult> GetAvailableConnectorsAsync(string token, GetAvailableConnectorsParameters parameters)
		{
			return Channel.GetAvailableConnectorsAsync(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public GetConnectorPropertyDefinitionsResult GetConnectorPropertyDefinitions(string token, GetConnectorPropertyDefinitionsParameters parameters)
		{
			return Channel.GetConnectorPropertyDefinitions(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public Task<GetConnectorPropertyDefinitionsResult> GetConnectorPropertyDefinitionsAsync(string token, GetConnectorPropertyDefinitionsParameters parameters)
		{
			return Channel.GetConnectorPropertyDefinitionsAsync(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public ValidateConnectorPropertiesResult ValidateConnectorProperties(string token, ValidateConnectorPropertiesParameters parameters)
		{
			return Channel.ValidateConnectorProperties(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public Task<ValidateConnectorPropertiesResult> ValidateConnectorPropertiesAsync(string token, ValidateConnectorPropertiesParameters parameters)
		{
			return Channel.ValidateConnectorPropertiesAsync(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public StartSourceDataInterceptionResult StartSourceDataInterception(string token, StartSourceDataInterceptionParameters parameters)
		{
			return Channel.StartSourceDataInterception(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public Task<StartSourceDataInterceptionResult> StartSourceDataInterceptionAsync(string token, StartSourceDataInterceptionParameters parameters)
		{
			return Channel.StartSourceDataInterceptionAsync(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public GetInterceptedSourceDataResult GetInterceptedSourceData(string token, GetInterceptedSourceDataParameters parameters)
		{
			return Channel.GetInterceptedSourceData(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public Task<GetInterceptedSourceDataResult> GetInterceptedSourceDataAsync(string token, GetInterceptedSourceDataParameters parameters)
		{
			return Channel.GetInterceptedSourceDataAsync(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public StopSourceDataInterceptionResult StopSourceDataInterception(string token, StopSourceDataInterceptionParameters parameters)
		{
			return Channel.StopSourceDataInterception(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public Task<StopSourceDataInterceptionResult> StopSourceDataInterceptionAsync(string token, StopSourceDataInterceptionParameters parameters)
		{
			return Channel.StopSourceDataInterceptionAsync(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public DeleteSourceResult DeleteSource(string token, DeleteSourceParameters parameters)
		{
			return Channel.DeleteSource(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public Task<DeleteSourceResult> DeleteSourceAsync(string token, DeleteSourceParameters parameters)
		{
			return Channel.DeleteSourceAsync(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public EncryptPropertyResult EncryptProperty(string token, EncryptPropertyParameters parameters)
		{
			return Channel.EncryptProperty(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public Task<EncryptPropertyResult> EncryptPropertyAsync(string token, EncryptPropertyParameters parameters)
		{
			return Channel.EncryptPropertyAsync(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public DecryptPropertyResult DecryptProperty(string token, DecryptPropertyParameters parameters)
		{
			return Channel.DecryptProperty(token, parameters);
		}

		/// <summary>
		/// .
		/// </summary>
		public Task<DecryptPropertyResult> DecryptPropertyAsync(string token, DecryptPropertyParameters parameters)
		{
			return Channel.DecryptPropertyAsync(token, parameters);
		}
	}
}
