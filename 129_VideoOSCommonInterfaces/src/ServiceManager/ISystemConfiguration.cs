using System.Collections.Generic;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Interfaces.ServiceManager
{
    /// <summary>
    /// Interface defining presences and special configuration of the VMS system.
    /// 
    /// It must not define anything until it is agreed upon, this is for both:
    /// - Not to break the constraints on OperationalPolicies
    /// - Not to be too locked into what kind of presences we want to care about for the future.
    /// </summary>
    public interface ISystemConfiguration
    {
        /// <summary>
        /// Port number for website
        /// </summary>
        int WebsitePort { set; get; }

        /// <summary>
        /// Return all installed hardware
        /// </summary>
        /// <returns>List of hardware</returns>
        IEnumerable<IHardwareInfo> FetchHardware();
    }
}
