/*
 * Answers whether a named Windows service is installed or running. IsRunning also accepts an http
 * or https address and counts a successful GET to it as running.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.ServiceProcess;
using System.Threading;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportMachineConfiguration;

public class ServiceControlManager : IServiceControlManager
{
    public bool IsServiceInstalled(string serviceName)
    {
        var serviceControllers = ServiceController.GetServices();
        var matchingService = serviceControllers
            .Where(x => x.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase))
            .Select(y => y);

        // Count runs the deferred query here, before the loop below disposes the controllers whose
        // names it reads.
        var numberOfServices = matchingService?.Count();

        foreach (var serviceController in serviceControllers)
        {
            serviceController.Dispose();
        }

        return numberOfServices > 0; //this would indicate that the service is installed in the machine.
    }

    public bool IsRunning(string serviceName)
    {
        if (IsServiceIis(serviceName))
        {
            using var request = new HttpClient();
            try
            {
                // Blocks the caller for up to ten seconds. A timeout, a connection error or any
                // other exception falls to the catch and reports false, and so does a non-success
                // status.
                var response = request.GetAsync(new Uri(serviceName), new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token).GetAwaiter().GetResult();
                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }
        else
        {
            using var serviceController = new ServiceController(serviceName);
            try
            {
                // Reading Status for a name with no matching service throws, and the catch turns
                // that into false.
                if (serviceController.Status == ServiceControllerStatus.Running) return true; //this indicates that the service is running
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        } 
    }

    private static bool IsServiceIis(string serviceName)
    {
        return serviceName.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
               || serviceName.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
    }
}
