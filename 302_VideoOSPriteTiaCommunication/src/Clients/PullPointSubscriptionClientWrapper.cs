using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.PriteTia.Communication.Onvif;

namespace VideoOS.PriteTia.Communication.Clients
{
	/// <summary>
	/// <see cref="PullPointSubscriptionClient"/> client wrapper.
	/// </summary>
	public class PullPointSubscriptionClientWrapper : ClientWrapper<PullPointSubscriptionClient, PullPointSubscription>
	{
		private readonly int _subscriptionReferenceId;

		/// <summary>
		/// Creates new instance of <see cref="PullPointSubscriptionClientWrapper"/> class.
		/// </summary>
		/// <param name="baseUri">Base URI of the device.</param>
		/// <param name="userName">Username for authorization.</param>
		/// <param name="password">Password for authorization.</param>
		/// <param name="subscriptionReferenceId">Subscription reference id.</param>
		public PullPointSubscriptionClientWrapper(Uri baseUri, string userName, string password, int subscriptionReferenceId) : base(baseUri, userName, password)
		{
			_subscriptionReferenceId = subscriptionReferenceId;
		}

		protected override PullPointSubscriptionClient CreateClient()
		{
			// Both behaviors are added when the client is built; PullPointSubscriptionBehavior
			// takes the subscription reference id given to the constructor.
			return new PullPointSubscriptionClient(new VapixBinding(), new VapixEndpoint(BaseUri))
			{
				ChannelFactory =
				{
					Endpoint =
					{
						Behaviors =
						{
							new PullPointSubscriptionBehavior(_subscriptionReferenceId),
							new FaultDetailBehavior()
						}
					}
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
		/// Gets all messages that are currently on the list of messages awaiting collection in the pull-point.
		/// </summary>
		/// <returns>Collection of notification message objects.</returns>
		public async Task<IEnumerable<NotificationMessage>> PullMessagesAsync()
		{
			// Waits up to three seconds (ISO 8601 duration "PT3S") and takes at most 100 messages
			// per pull.
			var request = new PullMessagesRequest("PT3S", 100, null);
			var response = await CallWithRetryAsync<PullMessagesResponse>(client => (callback, state) => client.BeginPullMessages(request, callback, state),
				client => client.EndPullMessages);

			var result = new List<NotificationMessage>();
			// A null response, a null message array or an empty one all give an empty list rather
			// than null.
			if (response != null && response.NotificationMessage != null && response.NotificationMessage.Length > 0 )
			{
				foreach (var messageHolder in response.NotificationMessage)
				{
					NotificationMessage notificationMessage;
					// Holders that NotificationMessage.TryCreate rejects are silently dropped, so
					// the result can be shorter than the device's message count.
					if (NotificationMessage.TryCreate(messageHolder, out notificationMessage))
						result.Add(notificationMessage);
				}
			}

			return result;
		}
	}
}
