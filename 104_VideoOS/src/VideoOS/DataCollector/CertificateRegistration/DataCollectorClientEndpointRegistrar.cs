/*
 * Builds the Data Collector's client endpoint registrar. It wires the base registrar to a JSON
 * parameters handler on the service's config file, a file-backed secret provider in the common
 * application data folder, and the Data Collector service name.
 */
using VideoOS.CertificateRegistration.Common;
using VideoOS.Common.Crypto;
using VideoOS.DataCollector.Oem;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace VideoOS.DataCollector.CertificateRegistration
{
    public class DataCollectorClientEndpointRegistrar : ClientEndpointRegistrarBase
    {
        public DataCollectorClientEndpointRegistrar()
            : base(new JsonParametersHandler(
                      Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? throw new System.InvalidOperationException("Assembly location cannot be null"), 
                      "..", 
                      DataCollectorOemResource.Instance.ConfigFileName), 
                      "Data Collector Server",
                      new List<string>() {"managementserver" }),
             new FileSecretProvider(DataCollectorOemResource.Instance.CommonApplicationDataFolder, "idp.tmp", "idp.sec"),
             DataCollectorOemResource.Instance.DataCollectorServiceName)
        {        
        }
    }
}
