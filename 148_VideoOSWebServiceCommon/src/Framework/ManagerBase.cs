using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;
using System.Threading;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.ServiceModel;

namespace VideoOS.WebService.Common.Framework;

/// <summary>
/// Holds one connection plus its credentials and runs calls through it, reconnecting once after
/// communication failures.
/// </summary>
public abstract class ManagerBase<TCommunicationObject, TChannel> : ITimeoutSettings, IRetryChannel<TChannel>
    where TCommunicationObject : ICommunicationObject
    where TChannel : class
{
    private readonly string _namespaceName;

    /// <summary>
    /// Keyed by header name case-insensitively, so names that differ only in case replace each
    /// other; the namespace is not part of the key.
    /// </summary>
    private readonly Dictionary<string, MessageHeader> _extraHeaders = new Dictionary<string, MessageHeader>(StringComparer.OrdinalIgnoreCase);
    protected IWebServiceManagerExceptionHandler ExceptionHandler { get; set; }

    protected ServerAuthentication AuthenticationType { get; set; }

    protected TCommunicationObject CommunicationObject { get; set; }

    protected TChannel Channel { get; set; }

    protected ITokenCache TokenCache { get; private set; }

    protected string UserName { get; set; }

    protected string Password { get; set; }

    protected Uri ServerUrl { get; set; }


    /// <summary>
    /// Token-based constructor: the URL scheme picks the secure or unsecure OAuth mode, so an https
    /// URL yields OAuthSecure.
    /// </summary>
    protected ManagerBase(Uri serverUrl, string namespaceName, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler = null)
        : this(serverUrl, namespaceName, exceptionHandler)
    {
        TokenCache = tokenCache ?? throw new ArgumentNullException(nameof(tokenCache));
        AuthenticationType = serverUrl.Scheme == Uri.UriSchemeHttps ? ServerAuthentication.OAuthSecure : ServerAuthentication.OAuthUnsecure;
    }

    /// <summary>
    /// Read when the binding is built, so a change only affects connections created afterwards.
    /// </summary>
    public TimeSpan Timeout { get; set; } = TimeSpan.FromMinutes(1);

    protected ManagerBase(Uri serverUrl, string namespaceName, IWebServiceManagerExceptionHandler exceptionHandler)
    {
        ServerUrl = serverUrl ?? throw new ArgumentNullException(nameof(serverUrl));
        _namespaceName = namespaceName;
        ExceptionHandler = exceptionHandler;
    }

    protected internal abstract void Initialize();

    /// <summary>
    /// Uses the configured exception handler when present; otherwise exceptions propagate.
    /// </summary>
    public void CallWithRetry(Action<TChannel> call)
    {
        if (ExceptionHandler != null)
            CallWithRetry(call, ExceptionHandler.HandleException);
        else
            CallWithRetry(call, manualErrorHandler: null);
    }

    public TResult CallWithRetry<TResult>(Func<TChannel, TResult> call)
    {
        if (ExceptionHandler != null)
            return CallWithRetry(call, ExceptionHandler.HandleException);
        return CallWithRetry(call, manualErrorHandler: null);
    }

    public void CallWithRetry(Action<TChannel> call, Func<Exception, bool> manualErrorHandler)
    {
        if (call == null)
        {
            throw new ArgumentNullException(nameof(call));
        }

        // The void call is wrapped as a function returning null so one retry path serves both
        // shapes.
        CallWithRetry(s =>
        {
            call(s);
            return default(object);
        }, manualErrorHandler);

    }

    /// <summary>
    /// Makes at most one retry: the second call is outside the inner try, so a second failure goes
    /// straight to the outer handler.
    /// </summary>
    public TResult CallWithRetry<TResult>(Func<TChannel, TResult> call, Func<Exception, bool> manualErrorHandler)
    {
        if (call == null)
        {
            throw new ArgumentNullException(nameof(call));
        }

        try
        {
            try
            {
                EnsureConnection();
                // A client proxy that itself implements the contract is used directly; otherwise
                // the separate Channel is used.
                var channel = CommunicationObject as TChannel ?? Channel;
                return call(channel);
            }
            catch (FaultException)
            {
                // Faults are server replies, so reconnecting would not change the outcome.
                throw;
            }
            catch (SecurityNegotiationException)
            {
                // SSL Handshake failed.
                throw;
            }
            catch (CommunicationException ex)
            {
                // Token and identity server failures are rethrown because reconnecting with the
                // same token cannot succeed.
                if (ex.InnerException != null)
                {
                    // If the UiOAuth token is invalid set the IDP has no connection
                    if (ex.InnerException is IdpException || ex.InnerException is IdentityServerTokenException)
                        throw;
                }
                // Any other communication failure closes the connection, reconnects and repeats
                // the call once.
                CloseConnection();
                Connect();
                var channel = CommunicationObject as TChannel ?? Channel;
                return call(channel);
            }
            catch (ObjectDisposedException)
            {
                CloseConnection();
                Connect();
                var channel = CommunicationObject as TChannel ?? Channel;
                return call(channel);
            }
        }
        catch (OutOfMemoryException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // The handler decides: true rethrows, false swallows the exception and returns the
            // default of TResult, e.g. null or 0.
            if (manualErrorHandler != null)
            {
                var rethrow = manualErrorHandler(ex);
                if (rethrow)
                {
                    throw;
                }
                else
                {
                    return default;
                }
            }
            throw;
        }
    }

    /// <summary>
    /// Reconnects only when missing, closed or faulted; other states, including Created and
    /// Opening, are left as they are.
    /// </summary>
    public void EnsureConnection()
    {
        if (CommunicationObject == null)
        {
            Connect();
        }
        else
        {
            switch (CommunicationObject.State)
            {
                case CommunicationState.Closed:
                    Connect();
                    break;
                case CommunicationState.Faulted:

                    // Close method throws exceptions.
                    CloseConnection();
                    Connect();
                    break;
            }
        }
    }

    /// <summary>
    /// Connecting means re-running Initialize, which must rebuild CommunicationObject and Channel.
    /// </summary>
    protected internal virtual void Connect()
    {
        Initialize();
    }

    /// <summary>
    /// Close can throw on a broken connection; Abort then releases it. Unexpected exceptions also
    /// abort but are rethrown.
    /// </summary>
    protected internal virtual void CloseConnection()
    {
        if (CommunicationObject == null)
            return;

        try
        {
            CommunicationObject.Close();
        }
        catch (CommunicationException)
        {
            CommunicationObject.Abort();
        }
        catch (TimeoutException)
        {
            CommunicationObject.Abort();
        }
        catch (Exception)
        {
            CommunicationObject.Abort();
            throw;
        }
    }

    /// <summary>
    /// Shares the live header dictionary, so headers added later still reach proxies already
    /// configured.
    /// </summary>
    class AdditionalHeaderBehaviour : IEndpointBehavior
    {
        private readonly IDictionary<string, MessageHeader> _extraHeaders;

        public AdditionalHeaderBehaviour(IDictionary<string, MessageHeader> extraHeaders)
        {
            _extraHeaders = extraHeaders;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // On .NET Framework MessageInspectors is the collection ClientMessageInspectors gives;
            // Mono, which runs the net48 build here, implements only MessageInspectors.
#if NETFRAMEWORK
            clientRuntime.MessageInspectors.Add(new AdditionalHeaderInspector(_extraHeaders));
#else
            clientRuntime.ClientMessageInspectors.Add(new AdditionalHeaderInspector(_extraHeaders));
#endif
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }

    class AdditionalHeaderInspector : IClientMessageInspector
    {
        private readonly IDictionary<string, MessageHeader> _extraHeaders;

        public AdditionalHeaderInspector(IDictionary<string, MessageHeader> extraHeaders)
        {
            _extraHeaders = extraHeaders;
        }

        /// <summary>
        /// An existing header with the same name and namespace is removed first, so each extra
        /// header appears only once per message.
        /// </summary>
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            foreach (var header in _extraHeaders.Values)
            {
                var index = request.Headers.FindHeader(header.Name, header.Namespace);
                if (index > -1)
                    request.Headers.RemoveAt(index);
                request.Headers.Add(header);
            }
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }
    }


    /// <summary>
    /// Must run before the channel opens; behaviours added after opening have no effect.
    /// </summary>
    protected internal void ConfigureEndpoint(ServiceEndpoint serviceEndpoint)
    {
        ManagementServerWcfHelper.ConfigureEndpoint(AuthenticationType, serviceEndpoint, TokenCache);
        serviceEndpoint.EndpointBehaviors.Add(new AdditionalHeaderBehaviour(_extraHeaders));
    }

    protected internal EndpointAddress GetEndpointAddress()
    {
        return ManagementServerWcfHelper.GetEndpointAddress(AuthenticationType, ServerUrl);
    }

    protected internal Binding GetBinding()
    {
        return ManagementServerWcfHelper.GetBinding(AuthenticationType, _namespaceName, Timeout);
    }

    /// <summary>
    /// Adding a name already present replaces its value and namespace.
    /// </summary>
    protected void AddMessageHeader(string ns, string name, string content)
    {
        if (_extraHeaders.ContainsKey(name))
        {
            _extraHeaders[name] = BuildMessageHeader(ns, name, content);
        }
        else
        {
            _extraHeaders.Add(name, BuildMessageHeader(ns, name, content));
        }
    }

    private static MessageHeader BuildMessageHeader(string ns, string name, string content)
    {
        var customHeader = new MessageHeader<string>(content);
        return customHeader.GetUntypedHeader(name, ns);
    }
}
