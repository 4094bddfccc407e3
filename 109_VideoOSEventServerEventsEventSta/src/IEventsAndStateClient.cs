/*
 * Public contract for an events and state client. It connects with a server address and JWT, then
 * creates or resumes a session. It adds and removes subscriptions built from subscription rules,
 * registers receivers for pushed events, and queries current state. ConnectionTask exposes the
 * ongoing connection as a task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Platform.EventsAndState;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    public interface IEventsAndStateClient
    {
        Task ConnectAsync(Uri serverAddress, string jwt, CancellationToken cancellationToken);

        Task ConnectionTask { get; }

        Task DisconnectAsync();

        /// <summary>
        /// Returns the new session id and the inactivity timeout in seconds.
        /// </summary>
        Task<(Guid sessionId, int inactiveTimeoutSeconds)> CreateSession(CancellationToken cancellationToken);

        Task<(bool wasSessionFound, Guid sessionId, int inactiveTimeoutSeconds)> ResumeSession(Guid sessionId, CancellationToken cancellationToken);

        /// <summary>
        /// Same as the overload above, but it also passes the id of the last event received.
        /// </summary>
        Task<(bool wasSessionFound, Guid sessionId, int inactiveTimeoutSeconds)> ResumeSession(Guid sessionId, Guid lastReceivedEvent, CancellationToken cancellationToken);

        Task<Guid> AddSubscriptionAsync(IEnumerable<SubscriptionRule> subscriptionRules, CancellationToken cancellationToken);

        Task RemoveSubscriptionAsync(Guid subscriptionId, CancellationToken cancellationToken);

        void AddEventReceiver(IEventReceiver eventReceiver);

        bool RemoveEventReceiver(IEventReceiver eventReceiver);

        Task<IEnumerable<State>> GetCurrentStateAsync(CancellationToken cancellationToken);

        Task SendAllStatefulEventsAsync(CancellationToken cancellationToken);
    }
}
