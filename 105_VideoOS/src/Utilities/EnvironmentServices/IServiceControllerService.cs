using System;
using System.ServiceProcess;

namespace VideoOS.Utilities.EnvironmentServices
{
    /// <summary>
    /// IServiceControllerService interface.
    /// </summary>
    [CLSCompliant(true)]
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    public interface IServiceControllerService: IDisposable
    {
        /// <summary>
        /// ServiceName
        /// </summary>
        string ServiceName { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        ServiceControllerStatus Status { get; }

        /// <summary>
        /// Start method
        /// </summary>
        void Start();

        /// <summary>
        /// CanStop
        /// </summary>
        bool CanStop { get; }

        /// <summary>
        /// Stop method
        /// </summary>
        void Stop();

        /// <summary>
        /// WaitForStatus method
        /// </summary>
        /// <param name="desiredStatus"></param>
        /// <param name="timeout"></param>
        void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout);

        /// <summary>
        /// DependentServices
        /// </summary>
        IServiceControllerService[] DependentServices { get; }
    }
}
