using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.PriteTia.Communication.Pacs;

namespace VideoOS.PriteTia.Communication.Clients
{
	/// <summary>
	/// <see cref="SchedulePortClient"/> client wrapper.
	/// </summary>
	public class ScheduleClientWrapper : ClientWrapper<SchedulePortClient, SchedulePort>
	{
		/// <summary>
		/// Creates new instance of <see cref="ScheduleClientWrapper"/>.
		/// </summary>
		/// <param name="baseUri">Device base URI.</param>
		/// <param name="userName">Username for authorization.</param>
		/// <param name="password">Password for authorization.</param>
		public ScheduleClientWrapper(Uri baseUri, string userName, string password) : base(baseUri, userName, password) { }

		protected override SchedulePortClient CreateClient()
		{
			// FaultDetailBehavior must be on the endpoint before the first call, so that device
			// faults reach the caller as readable exceptions.
			return new SchedulePortClient(new VapixBinding(), new VapixEndpoint(BaseUri))
			{
				ChannelFactory =
					{
						Endpoint = { Behaviors = { new FaultDetailBehavior() } }
					},
				ClientCredentials =
				{
					UserName =
					{
						UserName = UserName,
						Password = Password
					}
				}
			};
		}

		/// <summary>
		/// Gets complete list of schedules defined on the device.
		/// </summary>
		/// <returns>Schedules.</returns>
		public async Task<IEnumerable<ScheduleInfo>> GetSchedulesAsync()
		{
			List<ScheduleInfo> schedules = new List<ScheduleInfo>();
			string nextRef = null;
			do
			{
				// Asks for at most 100 entries per page; nextRef is null on the first request,
				// meaning start from the beginning.
				var request = new GetScheduleInfoListRequest(100, nextRef);
				var response = await CallWithRetryAsync<GetScheduleInfoListResponse>(client => (callback, state) => client.BeginGetScheduleInfoList(request, callback, state),
					client => client.EndGetScheduleInfoList);

				schedules.AddRange(response.ScheduleInfo);
				// Paging continues until the device returns a null or empty start reference; every
				// page is added before that check.
				nextRef = response.NextStartReference;
			} while (!string.IsNullOrEmpty(nextRef));

			return schedules;
		}
	}
}
