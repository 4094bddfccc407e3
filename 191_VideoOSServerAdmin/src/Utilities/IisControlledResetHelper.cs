/*
 * Stops a Windows service along with every dependent service that was running or starting, then
 * starts them all again. The constructor builds the tree of active dependents once, recursively,
 * so the set of services brought back on resume is the one captured at construction time. Stopping
 * walks the tree children-first, and resuming walks it parent-first. Dispose releases every
 * service controller held in the tree, so the helper should be disposed after the stop and resume
 * calls.
 */
using VideoOS.Common.EnvironmentServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;

namespace VideoOS.Server.Admin.Utilities
{
    public sealed class IisControlledResetHelper : IDisposable
    {
        private readonly string _serviceName;

        private readonly IServiceControllerFactory _serviceControllerFactory;

        private readonly IServerAdminLog _logger;

        private ServiceWithDependencies _serviceWithDependencies = null;

        public IisControlledResetHelper(string serviceName, IServerAdminLog logger) : this(
            serviceName,
            new ServiceControllerFactory(),
            logger)
        {
        }

        public IisControlledResetHelper(string serviceName, IServiceControllerFactory serviceControllerFactory,
            IServerAdminLog logger)
        {
            _serviceName = serviceName ?? throw new ArgumentNullException(nameof(serviceName));
            _serviceControllerFactory = serviceControllerFactory ?? throw new ArgumentNullException(nameof(serviceControllerFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // The tree is captured before anything is stopped. If it were built after stopping,
            // the dependents would no longer be running and the filter would drop them, so they
            // would not be restarted.
            _serviceWithDependencies = new ServiceWithDependencies(_serviceControllerFactory.Create(_serviceName));
            BuildDependencyTree(_serviceWithDependencies);
        }

        private void BuildDependencyTree(ServiceWithDependencies serviceWithDependencies)
        {
            var serviceController = serviceWithDependencies.ServiceController;
            // Only Running or StartPending dependents are kept, so a dependent that was already
            // stopped stays stopped after resume. The recursion below also picks up transitive
            // dependents. For example, if B depends on A and C depends on B, the tree is A, then
            // B, then C.
            serviceWithDependencies.Dependencies = serviceController.DependentServices
                .Where(a =>
                    a.Status == ServiceControllerStatus.Running ||
                    a.Status == ServiceControllerStatus.StartPending)
                .Select(a => new ServiceWithDependencies(a)).ToList();
            
            foreach (var dependency in serviceWithDependencies.Dependencies)
            {
                BuildDependencyTree(dependency);
            }
        }

        public void StopServiceWithDependencies(TimeSpan timeout)
        {
            StopServices(_serviceWithDependencies, timeout);
        }

        public void ResumeServiceWithDependencies(TimeSpan timeout)
        {
            if (_serviceWithDependencies == null)
            {
                throw new InvalidOperationException(FormattableString.Invariant($"Cannot resume service. call {nameof(StopServiceWithDependencies)} first"));
            }

            ResumeServices(_serviceWithDependencies, timeout);
        }

        private void StopServices(ServiceWithDependencies serviceWithDependencies, TimeSpan timeout)
        {
            var serviceController = serviceWithDependencies.ServiceController;

            // Dependents are stopped before their parent. For the A, B, C tree the stop order is
            // C, then B, then A.
            foreach (var dependency in serviceWithDependencies.Dependencies)
            {
                StopServices(dependency, timeout);
            }

            // A service that does not accept stop is skipped without error, even though its
            // dependents have already been stopped.
            if (serviceController.CanStop)
            {
                serviceController.Stop();
                serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                _logger.WriteDebugLog(string.Format(System.Globalization.CultureInfo.CurrentCulture, IISHelper_Resources.CertificateHttps_service_stopped, serviceController.ServiceName));
            }
        }

        private void ResumeServices(ServiceWithDependencies serviceWithDependencies, TimeSpan timeout)
        {
            var serviceController = serviceWithDependencies.ServiceController;

            // The parent starts before its dependents, so the A, B, C tree starts in the order A,
            // B, C. A service that is already running is left alone.
            if (serviceController.Status != ServiceControllerStatus.Running)
            {
                serviceController.Start();
                serviceController.WaitForStatus(ServiceControllerStatus.Running, timeout);
                _logger.WriteDebugLog(string.Format(System.Globalization.CultureInfo.CurrentCulture, IISHelper_Resources.CertificateHttps_service_started, serviceController.ServiceName));
            }

            foreach (var dependency in serviceWithDependencies.Dependencies)
            {
                ResumeServices(dependency, timeout);
            }
        }

        public void Dispose()
        {
            DisposeServiceTree(_serviceWithDependencies);
        }

        /// <summary>
        /// Walks the same tree as stop and resume, disposing the root's controller and then each
        /// dependent's controller.
        /// </summary>
        private void DisposeServiceTree(ServiceWithDependencies serviceWithDependencies)
        {
            ((IDisposable)serviceWithDependencies.ServiceController).Dispose();
            foreach (var dependency in serviceWithDependencies.Dependencies)
            {
                DisposeServiceTree(dependency);
            }
        }

        private class ServiceWithDependencies
        {
            internal ServiceWithDependencies(IServiceControllerService serviceController)
            {
                ServiceController = serviceController;
            }

            internal IServiceControllerService ServiceController { get; }

            /// <summary>
            /// Assigned by BuildDependencyTree. A service with no active dependents gets an empty
            /// list, which is where each recursion stops.
            /// </summary>
            internal IEnumerable<ServiceWithDependencies> Dependencies { get; set; }
        }
    }
}
