/*
 * Selects installer parameters whose Target is in the filter and maps Target to Value; two
 * parameters with the same matching Target make ToDictionary throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Installer.Interfaces;

namespace EventServerDatabasePlugin
{
    public static class InstallParamerterHelper
    {
        public static Dictionary<string, string> FilterParameters(List<IPackageParameter> installParameters, List<string> Filter)
        {
            return installParameters
                .Where(p => Filter.Contains(p.Target))
                .ToDictionary(p => p.Target, p => p.Value);
        }
    }
}
