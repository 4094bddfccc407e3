/*
 * Lazily builds a single shared DataCollectorResources, constructed with a new
 * ResourcesFolderLocator, and returns that same object to every caller of Instance.
 */
using VideoOS.Utilities.OemResource;

namespace VideoOS.DataCollector.Oem
{
    /// <summary>
    /// Oem resource class
    /// </summary>
    public class DataCollectorOemResource
    {
        private static object _instanceSync = new object();
        private static volatile DataCollectorResources _instance;

        /// <summary>
        /// Data Collector resources
        /// </summary>
        public static DataCollectorResources Instance
        {
            get
            {
                // Fast path: once set, the instance is returned without taking the lock; the
                // volatile field makes the assignment visible to other threads.
                if (_instance != null)
                    return _instance;

                lock (_instanceSync)
                {
                    // Checked again inside the lock so that two threads which both saw null create
                    // only one instance.
                    if (_instance == null)
                        _instance = new DataCollectorResources(new ResourcesFolderLocator());
                }

                return _instance;
            }
        }
    }
}
