using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Platform.EventsAndState
{
    /// <summary>
    /// Represents and multiplexed session for cloud events and state.
    /// The session is also maintaining the connection to the cloud.
    /// </summary>
    public interface IEventsAndStateSession : IDisposable
    {
        /// <summary>
        /// The task representing the session - keeps running while the session is active.
        /// Dispose of the <see cref="IEventsAndStateSession"/> session in order to complete the task.
        /// </summary>
        Task SessionTask { get; }

        /// <summary>
        /// Shows the current state of the connection for the session.
        /// </summary>
        ConnectionState ConnectionState { get; }

        /// <summary>
        /// Set to true to automatically send stateful events, when reconnecting,
        /// in the case where the connection to the Event Cloud was lost.
        /// Needs to be set before starting a session en route with receiving stateful events.
        /// </summary>
        bool SendStatefulEventsOnReconnect { get; set; }

        /// <summary>
        /// Begins subscription to the specified types and sources.
        /// The subscribers will start receiving before-unspecified events.
        /// 
        /// Note that if the session connection is lost and you want to keep
        /// getting your subscription after re-connect you need to re-issue the
        /// subscriptions after the connection has been re-established.
        /// </summary>
        /// <param name="subscriptionRules">The un-ordered subscription rules to use for this subscription.</param>
        /// <param name="cancellationToken">The cancellation token for the operation.</param>
        /// <returns>The task for the operation.</returns>
        /// <exception cref="ArgumentNullException">If subscriptionRules is null</exception>
        /// <exception cref="InvalidOperationException">If forbidden parameter is indicated in the subscription</exception>
        /// <exception cref="InvalidOperationException">If attempting to resubscribe</exception>
        /// <exception cref="OperationCanceledException">If cancellation token was cancelled</exception>
        Task<Guid> AddSubscriptionAsync(IEnumerable<SubscriptionRule> subscriptionRules, CancellationToken cancellationToken);

        /// <summary>
        /// Get the current state of cameras that the user has access to.
        /// Unless the session is subscribing to state changes, or have sent
        /// the current state after adding a subscription, then this state will
        /// be out of date.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token to cancel the operation.</param>
        /// <returns>The task representing the operation.</returns>
        /// <exception cref="InvalidOperationException">If session has been disposed</exception>
        /// <exception cref="OperationCanceledException">If cancellation token was cancelled</exception>
        Task<IEnumerable<State>> GetCurrentStateAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Reads the current state of for instance the cameras and sends the states
        /// as events back to the session. This is useful if the session should be
        /// processing states instead of events.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token for the operation.</param>
        /// <returns>The task representing the operation.</returns>
        /// <exception cref="InvalidOperationException">If session has been disposed</exception>
        /// <exception cref="OperationCanceledException">If cancellation token was cancelled</exception>
        Task SendAllStatefulEventsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Removes the subscription rule from the session
        /// </summary>
        /// <param name="subscriptionId">The subscription Id provided when subscriptions were made.</param>
        /// <param name="cancellationToken">The cancellation token for the operation.</param>
        /// <returns>The task representing the operation.</returns>
        /// <exception cref="ArgumentException">If provided subscription Id is unknown.</exception>
        /// <exception cref="InvalidOperationException">When no subscriptions are present this session.</exception>
        /// <exception cref="InvalidOperationException">If session has been disposed</exception>
        /// <exception cref="OperationCanceledException">If cancellation token was cancelled</exception>
        Task RemoveSubscriptionAsync(Guid subscriptionId, CancellationToken cancellationToken);
    }
}
