/*
 * Fetches access-control data from a device's PACS SOAP port through a WCF client that the base
 * class obtains from CreateClient, using the stored address, user name and password. Each list
 * method pages through results. It asks for up to 100 items per request and passes back the
 * NextStartReference from the previous reply until the device returns none, gathering every page
 * into one list. Every call goes through the base class's CallWithRetryAsync as a Begin/End
 * delegate pair built from the client it supplies.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Microsoft.Runtime.CompilerServices;
using VideoOS.PriteTia.Communication.Pacs;

namespace VideoOS.PriteTia.Communication.Clients
{
	public class PacsClientWrapper : ClientWrapper<PACSPortClient, PACSPort>
	{
		public PacsClientWrapper(Uri baseUri, string userName, string password)
			: base(baseUri, userName, password)
		{
		}

		protected override PACSPortClient CreateClient()
		{
			// The client signs in with the stored user name and password, and a
			// FaultDetailBehavior is added to its endpoint behaviors.
			return new PACSPortClient(new VapixBinding(), new VapixEndpoint(BaseUri))
			{
				ChannelFactory = { Endpoint = { Behaviors = { new FaultDetailBehavior() } } },
				ClientCredentials = { UserName = { UserName = UserName, Password = Password } },
			};
		}

		public async Task<IEnumerable<AccessController>> GetAccessControllersAsync()
		{
			var accessControllers = new List<AccessController>();

			GetAccessControllerListResponse response;
			// A null start reference asks for the first page. The loop stops when the reply's
			// NextStartReference is null or empty, so a result that fits on one page costs a
			// single call.
			string startReference = null;
			do
			{
				var request = new GetAccessControllerListRequest(100, startReference);
				// The request is built outside the delegates, so every call to the begin delegate
				// that CallWithRetryAsync makes sends the same page request with the same start
				// reference.
				response = await CallWithRetryAsync<GetAccessControllerListResponse>(
				client => (callback, state) => client.BeginGetAccessControllerList(request, callback, state),
				client => client.EndGetAccessControllerList);
				accessControllers.AddRange(response.AccessController);
				startReference = response.NextStartReference;
			}
			while (!string.IsNullOrEmpty(startReference));

			return accessControllers;
		}

		public async Task<IEnumerable<AccessPoint>> GetAccessPointsAsync()
		{
			var accessPoints = new List<AccessPoint>();

			GetAccessPointListResponse response;
			string startReference = null;
			do
			{
				var request = new GetAccessPointListRequest(100, startReference);
				response = await CallWithRetryAsync<GetAccessPointListResponse>(
				client => (callback, state) => client.BeginGetAccessPointList(request, callback, state),
				client => client.EndGetAccessPointList);
				// Unlike the other list methods, this one skips a page that has no AccessPoint
				// array instead of passing it to AddRange, and paging still follows
				// NextStartReference.
				if (response.AccessPoint != null)
				{
					accessPoints.AddRange(response.AccessPoint);
				}
				startReference = response.NextStartReference;
			}
			while (!string.IsNullOrEmpty(startReference));

			return accessPoints;
		}

		public async Task<IEnumerable<AccessProfileInfo>> GetAccessProfileInfosAsync()
		{
			var accessProfileInfos = new List<AccessProfileInfo>();

			GetAccessProfileInfoListResponse response;
			string startReference = null;
			do
			{
				var request = new GetAccessProfileInfoListRequest(100, startReference);
				response = await CallWithRetryAsync<GetAccessProfileInfoListResponse>(
				client => (callback, state) => client.BeginGetAccessProfileInfoList(request, callback, state),
				client => client.EndGetAccessProfileInfoList);
				accessProfileInfos.AddRange(response.AccessProfileInfo);
				startReference = response.NextStartReference;
			}
			while (!string.IsNullOrEmpty(startReference));

			return accessProfileInfos;
		}

		public async Task<IEnumerable<Credential>> GetCredentialsAsync()
		{
			var credentials = new List<Credential>();

			GetCredentialListResponse response;
			string startReference = null;
			do
			{
				var request = new GetCredentialListRequest(100, startReference);
				response = await CallWithRetryAsync<GetCredentialListResponse>(
				client => (callback, state) => client.BeginGetCredentialList(request, callback, state),
				client => client.EndGetCredentialList);
				credentials.AddRange(response.Credential);
				startReference = response.NextStartReference;
			}
			while (!string.IsNullOrEmpty(startReference));

			return credentials;
		}

		/// <summary>
		/// This overload fetches only the credentials listed in ids, in one call with no paging. It
		/// returns the reply's array as it is, so the array's length and order come from the
		/// device, not from ids.
		/// </summary>
		public async Task<Credential[]> GetCredentialsAsync(string[] ids)
		{
			var request = new GetCredentialRequest(ids);
			var response = await CallWithRetryAsync<GetCredentialResponse>(
				client => (callback, state) => client.BeginGetCredential(request, callback, state),
				client => client.EndGetCredential);
			return response.Credential;
		}
	}
}
