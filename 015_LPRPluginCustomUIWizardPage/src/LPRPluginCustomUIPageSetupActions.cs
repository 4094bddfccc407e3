/*
 * Reports, before the page is activated, whether an event server installation is registered on
 * this machine and its Windows service also exists. It reads a service name from a vendor key
 * under HKLM and then looks for that name under the services key. The result is true only when the
 * vendor key, a non-empty name and the service key are all found.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using VideoOS.Installer.UI.Framework;

namespace LPRPluginCustomUIWizardPage
{
    public class LPRPluginCustomUIPageSetupActions : PageSetupActionsBase
    {
        public override string PageName
        {
            get
            {
                return "LPRPluginCustomUIPage";
            }
        }

        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            var isFound = false;
            // The 32-bit view is opened explicitly so the vendor key is read from the same place
            // whatever the process bitness; the service lookup below uses Registry.LocalMachine
            // with the default view.
            using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                var subKey = key.OpenSubKey("SOFTWARE\\Calbevia\\MeltaLio Event Server");
                if (subKey != null)
                {
                    var serviceName = subKey.GetValue("ServiceName") as string;
                    subKey.Close();
                    // A missing value, or one that is not a string, becomes null through "as" and
                    // leaves isFound false.
                    if (!String.IsNullOrEmpty(serviceName))
                    {
                        var registryKey = "SYSTEM\\CurrentControlSet\\services\\" + serviceName;
                        var regKey = Registry.LocalMachine.OpenSubKey(registryKey);
                        if (regKey != null)
                        {
                            isFound = true;
                            regKey.Close();
                        }
                    }
                }
            }
            return isFound;
        }
    }
}
