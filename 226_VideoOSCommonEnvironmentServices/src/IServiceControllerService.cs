/*
 * Controls one Windows service: reads its status, starts and stops it, waits for a status within a
 * timeout, and lists dependent services as controllers.
 */
using System;
using System.ServiceProcess;

namespace VideoOS.Common.EnvironmentServices
{
    public interface IServiceControllerService : IDisposable
    {
        string ServiceName { get; set; }
        ServiceControllerStatus Status { get; }
        void Start();
        bool CanStop { get; }
        void Stop();
        void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout);
        IServiceControllerService[] DependentServices { get; }
    }
}
