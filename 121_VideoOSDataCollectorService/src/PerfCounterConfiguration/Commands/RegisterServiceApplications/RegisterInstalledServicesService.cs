/*
 * Marks which entries of a service application list are installed on this machine, updating each
 * entry in place and returning the same array. In development every entry is marked installed
 * without any probe. Otherwise the failover server is checked as a Windows service, and every
 * other entry is checked by its upgrade code through a native related-products lookup.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using VideoOS.DataCollector.Oem;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportMachineConfiguration;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterServiceApplications;

public class RegisterInstalledServicesService : IRegisterInstalledServicesService
{
    private readonly IFailoverServerResources _failoverServerResources;
    private readonly IServiceControlManager _serviceControlManager;
    private readonly INativeMethods _nativeMethods;
    private readonly IWebHostEnvironment _hostEnvironment;

    public RegisterInstalledServicesService(IFailoverServerResources failoverServerResources, IServiceControlManager serviceControlManager, INativeMethods nativeMethods, IWebHostEnvironment hostEnvironment)
    {
        _failoverServerResources = failoverServerResources;
        _serviceControlManager = serviceControlManager;
        _nativeMethods = nativeMethods;
        _hostEnvironment = hostEnvironment;
    }

    public ServiceApplication[] EnumServiceApplications(ref ServiceApplication[] applicationList)
    {
        if (_hostEnvironment.IsDevelopment())
        {
            foreach (var service in applicationList)
            {
                service.IsInstalled = true;
            }
        }
        else
        {
            foreach (var service in applicationList)
            {
                // Case-sensitive ordinal match: only the exact name FailoverServer takes this
                // branch, and it sets IsInstalled to either true or false.
                if (service.ApplicationName.Equals("FailoverServer"))
                {
                    service.IsInstalled = _serviceControlManager.IsServiceInstalled(_failoverServerResources.FailoverServiceName);
                }
                else if (IsProductInstalled(service.UpgradeCode))
                {
                    // Entries whose product is not found are left unchanged and keep whatever
                    // IsInstalled value they already had.
                    service.IsInstalled = true;
                }
            }
        }

        return applicationList;
    }

    private bool IsProductInstalled(string productId)
    {
        // A non-empty version string from the lookup means a related product is installed; null or
        // empty means none is.
        var productVersion = _nativeMethods.EnumRelatedProducts(productId);
        return !string.IsNullOrEmpty(productVersion);
    }
}
