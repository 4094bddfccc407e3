/*
 * Declares two disposable contracts. One reads registered services as an IServiceInfo array, or as
 * a string for one instance Guid, in blocking and Task forms; the other runs caller-supplied
 * delegates against a channel of type TChannel.
 */
#pragma warning disable 1591

namespace VideoOS.Shared.ServerAPI.WCF.Interface {
    using System;
    using System.Threading.Tasks;
    using System.Threading;
    
    
    public partial interface IServiceRegistration : System.IDisposable {
        
        System.Uri Url { get; set; }

        Task<string> GetServiceDataAsync(System.Guid instance, CancellationToken cancellationToken);

        Task<VideoOS.Shared.ServerAPI.Interface.ServerAPI.IServiceInfo[]> GetServicesAsync(CancellationToken cancellationToken);

        string GetServiceData(System.Guid instance);

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IServiceInfo[] GetServices();
    }
    
    
    public partial interface IWebServiceManager<TChannel> : System.IDisposable
        where TChannel : class {
        
        /// <summary>
        /// The delegate's TResult is also this method's return type; the Action overload serves
        /// calls that have no result.
        /// </summary>
        TResult CallWithRetry<TResult>(Func<TChannel, TResult> call);

        void CallWithRetry(Action<TChannel> call);

        void EnsureConnection();
    }
}
#pragma warning restore 1591
