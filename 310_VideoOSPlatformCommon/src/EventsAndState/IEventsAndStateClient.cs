using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.Platform.Common.EventsAndState
{
    /// <summary>
    /// The interface to a client that allows communication with the Events And State gateway.
    /// </summary>
    public interface IEventsAndStateClient
    {
        /// <summary>
        /// Creates a new connection to the server.
        /// </summary>
        /// <param name="serverAddress">Is the base address of the server that this client should connect to.</param>
        /// <param name="jwt">The access token used to authenticate with the gateway.</param>
        /// <param name="cancellationToken">A token that could be used to cancel the connection attempt.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        Task ConnectAsync(Uri serverAddress, string jwt, CancellationToken cancellationToken);

        /// <summary>
        /// A task that represents the ongoing connecting.
        /// </summary>
        Task? ConnectionTask { get; }

        /// <summary>
        /// Disconnects the session and releases the resources associated with it.
        /// After this method is called, the instance cannot be used anymore,
        /// and a new instance should be created to establish a new connection.
        /// </summary>
        /// <returns>A task representing the asynchronous operation.</returns>
        Task DisconnectAsync();

        /// <summary>
        /// This method creates a new session with the gateway. Sessions are stateless (should be short in most cases) and are not related to the transport connection.
        /// Therefore, if the transport connection is closed, the session is still valid and can be used to send messages.
		    /// A session is identified by its session id.
        /// The gateway will keep the session alive for a certain amount of time (which is configurable).
        /// If the session is not resumed within this time, it will be removed along with any associated event queues and subscriptions.
        /// </summary>
        /// <param name="cancellationToken">A token that can be used to cancel the operation.</param>
        /// <returns>A tuple with id of the session and the seconds the gateway keeps an inactive session.</returns>
        Task<(Guid sessionId, int inactiveTimeoutSeconds)> CreateSession(CancellationToken cancellationToken);

        /// <summary>
        /// Resume a session by the gateway. This method should be called after a connection is established.
        /// Note that only a single connection can use a session at a time.
        /// </summary>
        /// <param name="sessionId">The Id of previously created session.</param>
        /// <param name="cancellationToken">A token that can be used to cancel the operation.</param>
        /// <returns>A tuple indicating if the session was resumed, the id of the sessoion and the seconds the gateway keeps an inactive session.</returns>
        Task<(bool success, Guid sessionId, int inactiveTimeoutSeconds)> ResumeSession(Guid sessionId, CancellationToken cancellationToken);

        /// <summary>
        /// Resume a session on the gateway. This method should be called after a connection is established.
        /// Note that only a single connection can use a session at a time.
        /// </summary>
        /// <param name="sessionId">The Id of previously created session.</param>
        /// <param name="lastReceivedEvent">Specifies the id of event after which events should be replayed.</param>
        /// <param name="cancellationToken">A token that can be used to cancel the operation.</param>
        /// <returns>A tuple indicating if the session was resumed, the id of the sessoion and the seconds the gateway keeps an inactive session.</returns>
        Task<(bool success, Guid sessionId, int inactiveTimeoutSeconds)> ResumeSession(Guid sessionId, Guid lastReceivedEvent, CancellationToken cancellationToken);

        /// <summary>
        /// This methods requests gateway to add a setup of subscriptions (rules) to the current session. When a new subscription is activated
        /// all queued events are filtered by subscription rules and matching events are sent out.
        /// </summary>
        /// <param name="subscriptionRules">A collection of subscription rules.</param>
        /// <param name="cancellationToken">A token that can be used to cancel the operation.</param>
        /// <returns>A subscription id</returns>
        Task<Guid> AddSubscriptionAsync(IEnumerable<SubscriptionRule> subscriptionRules, CancellationToken cancellationToken);

        /// <summary>
        /// This method removes subscription from a session. If a subscription does not exist an exception is thrown.
        /// </summary>
        /// <param name="subscriptionId">A id of subscription to be removed.</param>
        /// <param name="cancellationToken">A token that can be used to cancel the operation.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        Task RemoveSubscriptionAsync(Guid subscriptionId, CancellationToken cancellationToken);

        /// <summary>
        /// This method adds a receiver of events. There can be more than one receiver.
        /// </summary>
        /// <param name="eventReceiver">The event receiver to be added</param>
        void AddEventReceiver(IEventReceiver eventReceiver);

        /// <summary>
        /// This method removes an event receiver.
        /// </summary>
        /// <param name="eventReceiver">An event receiver to be removed.</param>
        bool RemoveEventReceiver(IEventReceiver eventReceiver);

        /// <summary>
        /// Query the gateway for the current state of all events state for this session.
        /// </summary>
        /// <param name="cancellationToken">A token that can be used to cancel the operation.</param>
        /// <returns>A collection of states.</returns>
        Task<IEnumerable<State>> GetCurrentStateAsync(CancellationToken cancellationToken);

        /// <summary>
        /// If ShoudSendStatefulEvents is set to false (because the consumer is recovering from a
        /// communications failure and will replay events later) then this method may be used to
        /// force the gateway to send the accumulated stateful events.
        /// </summary>
        /// <param name="cancellationToken">A token that can be used to cancel the operation.</param>
        Task SendAllStatefulEventsAsync(CancellationToken cancellationToken);
    }
}
