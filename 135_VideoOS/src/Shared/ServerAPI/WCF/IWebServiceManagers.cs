using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Common.Proxy.ServiceRegistration.WCF;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI.WCF
{
    /// <summary>
    /// The web service manager of the server command service, as its decorator calls it: calls with
    /// retry, synchronous and asynchronous.
    /// </summary>
    public interface IServerCommandServiceManager : IWebServiceManager<IServerCommandService>
    {
        Task CallWithRetryAsync(Action<IServerCommandService> asyncCall, Action<Exception, bool> eventHandler);

        Task CallWithRetryAsync<TResult>(Func<IServerCommandService, TResult> asyncCall, Action<TResult, Exception, bool> eventHandler);

        Task<TResult> CallWithRetryAsync<TResult>(Func<IServerCommandService, AsyncCallback, object, IAsyncResult> beginMethod, Func<IServerCommandService, IAsyncResult, TResult> endMethod, CancellationToken cancellationToken);
    }

    /// <summary>
    /// The web service manager of the service registration service, as its decorator calls it.
    /// </summary>
    public interface IServiceRegistrationServiceManager : IWebServiceManager<IServiceRegistrationService>
    {
        Task<TResult> CallWithRetryAsync<TResult>(Func<IServiceRegistrationService, AsyncCallback, object, IAsyncResult> beginMethod, Func<IServiceRegistrationService, IAsyncResult, TResult> endMethod, CancellationToken cancellationToken);
    }
}
