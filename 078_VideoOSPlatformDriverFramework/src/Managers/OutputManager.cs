/*
 * Base output handling for a driver, with virtual members that subclasses override. By default
 * IsActivated gives null, and the trigger, activate and deactivate calls do nothing.
 */
using VideoOS.Platform.DriverFramework.Utilities;

namespace VideoOS.Platform.DriverFramework.Managers
{
    public class OutputManager
    {
        public OutputManager(Container container)
        {
            Container = container;
        }

        public Container Container { get; private set; }

        /// <summary>
        /// Returns null rather than true or false unless overridden.
        /// </summary>
        public virtual bool? IsActivated(string deviceId)
        {
            return null;
        }

        public virtual void TriggerOutput(string deviceId, int durationMS)
        {
            // implementation not required
        }

        public virtual void ActivateOutput(string deviceId)
        {
            // implementation not required
        }

        public virtual void DeactivateOutput(string deviceId)
        {
            // implementation not required
        }
    }    
}
