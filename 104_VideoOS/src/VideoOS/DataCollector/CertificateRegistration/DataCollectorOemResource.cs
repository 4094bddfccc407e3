/*
 * Lazily creates one shared OemResources object that uses the data collector folder locater, then
 * exposes its DataCollector resources.
 */
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.DataCollector.CertificateRegistration
{
    internal class DataCollectorOemResource
    {        
        private static VideoOS.Vms.Utilities.Oem.OemResources _oemResources;

        public static DataCollectorResources Instance
        {
            get
            {
                // Created on first access and reused on later calls.
                if (_oemResources == null)
                {
                    _oemResources = new OemResources(new DataCollectorFolderLocater());
                }
                return _oemResources.DataCollector;
            }
        }
    }    
}
