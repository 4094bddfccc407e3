/*
 * Builds the WCF bindings and client credentials used to reach the platform's SOAP services.
 * GetBinding and SetCredentials take the same basic-user flag and must agree. With the flag set,
 * an HTTPS Basic binding is paired with a user name and password; without it, a WS binding using
 * Windows message security is paired with a Windows credential. GetOAuthBinding builds a separate
 * BasicHttpBinding whose security depends only on whether the address is HTTPS. ConfigureEndpoint
 * lifts the object-graph limit on every operation of an endpoint's contract.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text;
using System.Xml;

namespace VideoOS.Platform.Util.Svc
{
	class ServiceApiSvcHelper
	{
		/// <summary>
		/// Only basicUser chooses the binding; the credentials and serverAddress parameters are not
		/// read here.
		/// </summary>
		internal static Binding GetBinding(ICredentials credentials, Uri serverAddress, bool basicUser)
		{
			if (basicUser)
			{
				BasicHttpBinding binding = new BasicHttpBinding();
				// Transport mode means this binding expects an https address; WCF rejects an http
				// scheme when the channel is created.
				binding.Security.Mode = BasicHttpSecurityMode.Transport;
				binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
				binding.MaxBufferPoolSize = Int32.MaxValue;
				binding.MaxReceivedMessageSize = Int32.MaxValue;
				binding.BypassProxyOnLocal = false;
				binding.TextEncoding = Encoding.UTF8;
				binding.UseDefaultWebProxy = true;
				binding.AllowCookies = false;
				// Replacing the whole quota object lifts every XML reader limit, not only string
				// length, so large responses are not cut off by reader quotas.
				binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
				return binding;
			}

			var binding1 = new WSHttpBinding();
			// Message security is the WSHttpBinding default mode, so only the credential type
			// needs setting here.
			binding1.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
			binding1.MaxBufferPoolSize = Int32.MaxValue;
			binding1.MaxReceivedMessageSize = Int32.MaxValue;
			binding1.BypassProxyOnLocal = false;
			binding1.TransactionFlow = false;
			binding1.TextEncoding = Encoding.UTF8;
			binding1.UseDefaultWebProxy = true;
			binding1.AllowCookies = false;
			binding1.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
			return binding1;
		}

		internal static Binding GetOAuthBinding(bool isHttps)
		{
			var binding = new BasicHttpBinding();
			binding.Security.Mode = isHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
			binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
			binding.MaxReceivedMessageSize = Int32.MaxValue;
			binding.MaxBufferPoolSize = Int32.MaxValue;
			// With a debugger attached, the ten-minute timeouts are skipped and the binding keeps
			// its defaults.
			if (!System.Diagnostics.Debugger.IsAttached)
			{
				binding.ReceiveTimeout = TimeSpan.FromMinutes(10); // default = 10
				binding.SendTimeout = TimeSpan.FromMinutes(10); // default = 1
				binding.CloseTimeout = TimeSpan.FromMinutes(10); // default = 1
			}
			binding.BypassProxyOnLocal = false;
			binding.TextEncoding = Encoding.UTF8;
			binding.UseDefaultWebProxy = true;
			binding.AllowCookies = false;
			// This assignment replaces the quota object, so the MaxStringContentLength set above
			// is superseded by all-maximum quotas.
			binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
			return binding;
		}

		internal static void ConfigureEndpoint(System.ServiceModel.Description.ServiceEndpoint serviceEndpoint)
		{
			foreach (OperationDescription op in serviceEndpoint.Contract.Operations)
			{
#pragma warning disable IDE0019
				var dBehavior = op.Behaviors[typeof(DataContractSerializerOperationBehavior)];
#pragma warning restore IDE0019
				// The lookup yields null when an operation has no serializer behavior, and such
				// operations are left alone. Otherwise the item limit is raised so large returned
				// object graphs do not exceed the serializer's cap.
				if (dBehavior != null)
				{
					var dcsOperationBehavior = dBehavior as DataContractSerializerOperationBehavior;
					if (dcsOperationBehavior != null)
					{
						dcsOperationBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
					}
				}
			}
		}

		internal static void SetCredentials(ClientCredentials clientCredentials, ICredentials credentials, Uri serverAddress, bool isBasicUser)
		{
			if (EnvironmentManager.Instance.TraceFunctionCalls)
				EnvironmentManager.Instance.Log(false, "ServiceApiSvcHelper.SetCredentials", "Basic=" + isBasicUser);

			if (isBasicUser)
			{
				UriBuilder builder = new UriBuilder(serverAddress.Scheme, serverAddress.Host, serverAddress.Port);
				Uri key = builder.Uri;

				NetworkCredential networkCredential = credentials.GetCredential(key, "Basic");
				string userName;
				if (String.IsNullOrEmpty(networkCredential.Domain))
				{
					userName = networkCredential.UserName;
				}
				else
				{
					// A domain is folded into the user name, so domain "corp" and user "op" give
					// "corp\op".
					userName = networkCredential.Domain + "\\" + networkCredential.UserName;
				}
				clientCredentials.UserName.UserName = userName;
				clientCredentials.UserName.Password = networkCredential.Password;
			}
			else
			{
				// A plain NetworkCredential is used as is; any other ICredentials, such as a
				// credential cache, is asked for a Negotiate entry matching the full server
				// address.
				if (credentials is NetworkCredential)
					clientCredentials.Windows.ClientCredential = credentials as NetworkCredential;
				else
					clientCredentials.Windows.ClientCredential = credentials.GetCredential(serverAddress, "Negotiate");
			}
		}
	}
}
