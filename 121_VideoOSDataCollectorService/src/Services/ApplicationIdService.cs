/*
 * Reads the data collector's application id from the 32-bit view of the local machine registry on
 * first access and keeps it in a field, so later reads skip the registry.
 */
using Microsoft.Win32;
using VideoOS.DataCollector.Service.Common.Exceptions;

namespace VideoOS.DataCollector.Service.Services;

public class ApplicationIdService : IApplicationIdService
{
    private string _applicationId = string.Empty;
    public string ApplicationId
    {
        get
        {
            if (!string.IsNullOrEmpty(_applicationId))
                return _applicationId;

            using(var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                var subkey = hklm.OpenSubKey("Software\\VideoOS\\Installation\\DataCollector");
                object value = null!;
                if(subkey != null)
                    value = subkey.GetValue("DataCollectorAppId", string.Empty)!;
                // A missing subkey leaves value null, and a non-string value casts to null; both
                // throw. A missing value name gives the empty default, which is not cached, so the
                // next read queries the registry again.
                _applicationId = value as string ?? throw new ApplicationIdStringNotFoundException("Application identification string not found in registry");
            }
            return _applicationId;
        }
    }
}
