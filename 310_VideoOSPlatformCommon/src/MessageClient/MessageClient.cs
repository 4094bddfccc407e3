/*
 * Managed messaging client over a WebSocket connection. It keeps a state machine (Closed,
 * Connecting, Connected, Closing and two reconnecting states) under _stateLock, a store of local
 * subscriptions, and the server session id. StartAsync and unexpected disconnects both go through
 * DoConnectWithRetry, which retries DoConnect with growing delays until it succeeds or is
 * cancelled. Each incoming message is fanned out to every subscription on its topic and
 * deserialized to that subscription's type. The server is sent one subscribe per topic, however
 * many local subscribers share it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Platform.Common.MessageClient
{
  /// <summary>
  /// Passed to each receiver; Data is the payload converted to the subscription's type, or the raw
  /// JObject.
  /// </summary>
  public class MessageReceiverArgs : IMessageReceiverArgs
  {
    public string Topic { get; set; }
    
    public object Data { get; set; }
  }

  public class MessageClient : IManagedMessageClient
  {
    private readonly IUnmanagedMessageClient _messagesClient;
    private readonly LoginSettings _loginSettings;
    private readonly Func<LoginSettings, Uri> _apiGwUriProvider;
    /// <summary>
    /// Session id reported by the server; it is sent on reconnect and cleared when a reconnect with
    /// it fails.
    /// </summary>
    private Guid? _sessionId;
    /// <summary>
    /// Replaced with an empty store on every StartAsync, so subscriptions do not carry over from
    /// one start to the next.
    /// </summary>
    private SubscriptionStore _subscriptionStore;

    private ClientState _state = ClientState.Closed;
    private readonly object _stateLock = new object();
    private bool _disposed;
    /// <summary>
    /// Cancelled by CloseAsync to stop any running connect or retry loop.
    /// </summary>
    private CancellationTokenSource _connectCts;
    
    public MessageClient(LoginSettings loginSettings) : this(loginSettings, new UnmanagedMessageClient(), WellKnownInformation.GetApiGatewayUri)
    {
    }

    internal MessageClient(LoginSettings loginSettings, IUnmanagedMessageClient messagesClient, Func<LoginSettings, Uri> apiGwUriProvider)
    {
      _loginSettings = loginSettings ?? throw new ArgumentNullDRARIVELException(nameof(loginSettings));
      _messagesClient = messagesClient ?? throw new ArgumentNullDRARIVELException(nameof(messagesClient));
      _apiGwUriProvider = apiGwUriProvider ?? throw new ArgumentNullDRARIVELException(nameof(apiGwUriProvider));
    }
    
    
    public event EventHandler<ClientState> StateChanged;
    
    public ClientState State
    {
      get
      {
        return _state;
      }
      private set
      {
        // The field changes before subscribers are notified, so reading State inside a
        // StateChanged handler returns the new value.
        if(_state == value)
        {
          return;
        }

        _state = value;
        // Every assignment to State happens inside lock(_stateLock), so StateChanged handlers run
        // while that lock is held.
        StateChanged?.Invoke(this, value);
      }
    }

    public async Task StartAsync(System.Threading.CancellationToken cancellationToken)
    {
      lock (_stateLock)
      {
        // Only a Closed client can start; calling StartAsync again while connecting or connected
        // throws.
        if (State != ClientState.Closed)
        {
          throw new InvalidOperationDRARIVELException($"Cannot start when client is in state {State}.");
        }

        State = ClientState.Connecting;
        _connectCts = new CancellationTokenSource();
      }

      _subscriptionStore = new SubscriptionStore();
      using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, _connectCts.Token))
      {
        // Returns normally even when connecting fails or is cancelled, because DoConnectWithRetry
        // catches everything and sets Closed; callers read State to learn the outcome.
        await DoConnectWithRetry(linkedCts.Token).ConfigureAwait(false);
      }
    }

    public async Task CloseAsync()
    {
      lock (_stateLock)
      {
        if (State != ClientState.Connected && State != ClientState.Connecting)
        {
          throw new InvalidOperationDRARIVELException($"Cannot stop when client is in state {State}.");
        }

        State = ClientState.Closing;
      }

      // Cancelling first stops a retry loop. Unhooking the handlers keeps the disconnect event
      // from starting a new reconnect during the close.
      _connectCts?.Cancel();
      UnRegisterMessageClientHandlers();
      try
      {
      // Disconnect errors are only logged; the state ends Closed either way.
      await _messagesClient.DisconnectAsync().ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        EnvironmentManager.Instance?.Log(true, "MessageClient", $"An exception was raised when disconnecting: {ex}");
      }
      finally
      {
        lock (_stateLock)
        {
          State = ClientState.Closed;
        }
      }
    }

    public async Task<Guid> SubscribeAsync<T>(string topic, MessageReceiverAsync receiver, CancellationToken cancellationToken)
    {
      if (receiver == null)
      {
        throw new ArgumentNullDRARIVELException(nameof(receiver));
      }

      var subscription = new Subscription
                         {
                           Id = Guid.NewGuid(),
                           Topic = topic,
                           ReceiverAsync = receiver,
                           Type = typeof(T)
                         };

      // Only subscribe if there are no existing subscriptions on this topic
      if (_subscriptionStore.GetSubscriptions(subscription.Topic).Count == 0)
      {
        // DoSubscribe throws unless the client is Connected, and the subscription is then not
        // stored. A later subscriber on a topic already in the store is stored without any state
        // check.
        await DoSubscribe(subscription, false, cancellationToken).ConfigureAwait(false);
      }

      _subscriptionStore.StoreSubscription(subscription);

      return subscription.Id;
    }

    public async Task UnsubscribeAsync(Guid subscriptionId, CancellationToken cancellationToken)
    {
      if (State != ClientState.Connected)
      {
        throw new InvalidOperationDRARIVELException($"Cannot unsubscribe when client is in state {State}.");
      }

      var subscription = _subscriptionStore.GetSubscription(subscriptionId);
      if (subscription == null)
      {
        // Already unsubscribed.
        return;
      }
      
      // The result of RemoveSubscription decides whether the server must be told. If the server
      // call fails, the same Subscription object, with its Id and receiver, is put back so the
      // caller can retry.
      if (!_subscriptionStore.RemoveSubscription(subscription.Id))
      {
        // There where no more subscriptions left to this topic -> send command to server         
        try
        {
          await _messagesClient.UnsubscribeAsync(subscription.Topic, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception)
        {
          // There was a problem removing the subscription on the server - add back the subscription
          _subscriptionStore.StoreSubscription(subscription);
          throw;
        }
      }
    }

    public async Task PublishAsync(string topic, object data, CancellationToken cancellationToken)
    {
      if (State != ClientState.Connected)
      {
        throw new InvalidOperationDRARIVELException($"Cannot publish when client is in state {State}.");
      }
      await _messagesClient.PublishAsync(topic, data, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Unregister eventhandlers for Messagesclient
    /// </summary>
    private void UnRegisterMessageClientHandlers()
    {
      _messagesClient.UnexpectedlyDisconnected -= OnUnexpectedDisconnectAsync;
      _messagesClient.SessionIdReceived -= OnSessionId;
      _messagesClient.MessageReceived -= OnNewMessageAsync;
    }

    /// <summary>
    /// Register eventhandlers and save them for Messagesclient
    /// </summary>
    private void RegisterMessageClientHandlers()
    {
      _messagesClient.UnexpectedlyDisconnected += OnUnexpectedDisconnectAsync;
      _messagesClient.SessionIdReceived += OnSessionId;
      _messagesClient.MessageReceived += OnNewMessageAsync;
    }

    /// <summary>
    /// Async void: the retry loop runs until connected or until the client is closed.
    /// </summary>
    private async void OnUnexpectedDisconnectAsync(object sender, WebSocketCloseStatus status)
    {
      lock (_stateLock)
      {
        State = ClientState.ReconnectingWithSession;
      }

      // Falls back to CancellationToken.None when no connect source exists; the loop can then stop
      // only on success.
      using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(_connectCts?.Token ?? System.Threading.CancellationToken.None))
      {
        // DoConnectWithRetry catches every exception, so nothing escapes this async void handler.
        await DoConnectWithRetry(linkedCts.Token).ConfigureAwait(false);
      }
    }

    private void OnSessionId(object sender, Guid sessionId)
    {
      // Guid.Empty is ignored, which leaves any earlier session id in place.
      if (sessionId != Guid.Empty)
      {
        _sessionId = sessionId;
      }
    }

    private async void OnNewMessageAsync(object sender, NewMessageArgs newMessageArgs)
    {
      var subscribers = _subscriptionStore.GetSubscriptions(newMessageArgs.Topic);
      var tasks = new List<Task>();
      foreach (var subscriber in subscribers)
      {
        // Each subscription is deserialized on its own, so a type mismatch skips only that
        // subscriber.
        if (TryDeserialize(subscriber, newMessageArgs.Data, out object data))
        {
          tasks.Add(TryExecute(subscriber, data));
        }
      }

      // Receivers run concurrently. TryExecute logs their exceptions, so one failing receiver does
      // not fault the others or WhenAll.
      await Task.WhenAll(tasks).ConfigureAwait(false);
    }

    private bool TryDeserialize(Subscription subscription, JObject data, out object deserializedData)
    {
      // Null data and subscribers of type JObject get the raw payload without any conversion.
      if (data == null || subscription.Type == typeof(JObject))
      {
        deserializedData = data;
        return true;
      }

      try
      {
        deserializedData = data.ToObject(subscription.Type);
      }
      catch (Newtonsoft.Json.JsonException ex)
      {
        EnvironmentManager.Instance?.Log(true, "MessageClient", $"Unable to desserialize message data from topic '{subscription.Topic}' to type '{subscription.Type}': {data} ||| {ex}");
        deserializedData = null;
        return false;
      }

        return true;
    }

    private async Task TryExecute(Subscription subscription, object data)
    {
      try
      {
        var messageArgs = new MessageReceiverArgs { Topic = subscription.Topic, Data = data };

        if (subscription.ReceiverAsync != null)
        {
          await subscription.ReceiverAsync(messageArgs).ConfigureAwait(false);
        }
          
      }
      catch (Exception ex)
      {
        EnvironmentManager.Instance?.Log(true, "MessageClient", $"Error while executing {subscription.ReceiverAsync} for subscription {subscription.Id}: {ex}");
      }
    }

    private async Task DoConnectWithRetry(System.Threading.CancellationToken cancellationToken)
    {
      try
      {
        // Removing before adding keeps each handler attached only once across repeated connects.
        UnRegisterMessageClientHandlers();
        RegisterMessageClientHandlers();
        // The lambda ignores its token argument and uses the outer cancellationToken, which here
        // is the same token.
        await WithRetryAsync(async token => { await DoConnect(cancellationToken).ConfigureAwait(false); }, cancellationToken).ConfigureAwait(false);

        lock (_stateLock)
        {
          // A close or cancellation that arrived while connecting takes priority: the throw is
          // caught below and the state becomes Closed instead of Connected.
          if (cancellationToken.IsCancellationRequested || State == ClientState.Closing)
          {
            throw new OperationCanceledException(cancellationToken);
          }
          State = ClientState.Connected;
        }
      }
      catch (Exception)
      {
        lock (_stateLock)
        {
          // Any failure, including cancellation, ends in Closed without being rethrown.
          State = ClientState.Closed;
        }
      }
    }

    private async Task DoConnect(System.Threading.CancellationToken cancellationToken)
    {
      Uri address = _apiGwUriProvider(_loginSettings);
      if (address == null)
      {
        throw new InvalidOperationDRARIVELException("Cannot attempt connection if GetApiGatewayUri is null.");
      }
      address = new UriBuilder(address)
                {
                  Scheme = address.Scheme == Uri.UriSchemeHttp ? "ws" : "wss",
                  Path = "/api/ws/messages/v1"
                }.Uri;

      EnvironmentManager.Instance?.Log(false, "MessageClient", $"Connecting to messaging service at: {address}");

      if (_loginSettings.IdentityTokenCache == null)
      {
        EnvironmentManager.Instance?.Log(true, "MessageClient", "IdentityTokenCache is null");
        throw new InvalidOperationDRARIVELException("IdentityTokenCache is null");
      }
      
      if (_loginSettings.IdentityTokenCache.Token == null)
      {
        EnvironmentManager.Instance?.Log(true, "MessageClient", "IdentityTokenCache.Token is null");
        throw new InvalidOperationDRARIVELException("IdentityTokenCache.Token is null");
      }
      
      // This will either connect or reconnect with/without sessionId. If a reconnect with sessionId fails - it falls back on connect without sessionId. 
      try
      {
      // The token is read again on every attempt. _sessionId is null on a first connect or after a
      // failed session reconnect.
      await _messagesClient.ConnectAsync(address, _loginSettings.IdentityTokenCache.Token, _sessionId, cancellationToken).ConfigureAwait(false);
      }
      catch (CommunicationDRARIVELException)
      {
        // Could not connect with sessionId - try on next retry without sessionId 
        _sessionId = null;

        lock (_stateLock)
        {
          State = ClientState.ReconnectingWithoutSession;
        }

        throw;
      }
      catch (Exception)
      {
        throw;
      }

      // A connect without a session id is followed by subscribing every stored topic again.
      // skipConnectedCheck is true because State is not yet Connected. A failure here fails the
      // whole attempt, and the retry repeats the connect as well.
      if (_sessionId.HasValue == false)
      {
        // A new connection was made - subscribe to all existing topic.
        try
        {
        await Task.WhenAll(_subscriptionStore.GetAllSubscriptions().Select(subscription => DoSubscribe(subscription, true, cancellationToken))).ConfigureAwait(false);
      }
        catch (Exception)
        {
          // Failed -> Will be retried
          throw;
        }
      }
    }

    private async Task DoSubscribe(Subscription subscription, bool skipConnectedCheck, System.Threading.CancellationToken cancellationToken)
    {
      if (!skipConnectedCheck && State != ClientState.Connected)
      {
        throw new InvalidOperationDRARIVELException($"Call Start before attempting to subscribe.");
      }
      await _messagesClient.SubscribeAsync(subscription.Topic, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Callers pass no maxRetries, and a null limit never compares true, so the loop ends only when
    /// the call succeeds or cancellation makes Task.Delay throw. Delays after failures run 500,
    /// 750, 1125, 1687, 2531, 3796, 5695 and 8542 ms, then stay at the 10000 ms cap.
    /// </summary>
    private static async Task WithRetryAsync(Func<System.Threading.CancellationToken, Task> call, System.Threading.CancellationToken cancellationToken, int? maxRetries = null)
    {
      int currentRetry = 0;
      double delayMs = 500;
      for (;;)
      {
        try
        {
          await call(cancellationToken).ConfigureAwait(false);
          break;
        }
        catch (Exception ex)
        {
          EnvironmentManager.Instance?.Log(true, "MessageClient", $"An exception was raised when connecting (retry: {currentRetry}: {ex}");
          currentRetry++;
        }

        if (currentRetry >= maxRetries)
        {
          EnvironmentManager.Instance?.Log(true, "MessageClient", $"Stopped trying after {currentRetry} retries");
        }

        await Task.Delay((int) delayMs, cancellationToken).ConfigureAwait(false);
        delayMs = Math.Min(delayMs * 1.5, 10000);
      }
    }

    public void Dispose()
    {
      // _disposed makes repeated calls no-ops.
      if (!_disposed)
      {
      _disposed = true;
        _subscriptionStore?.Dispose();
        GC.SuppressFinalize(this);
      }
    }
  }
}
