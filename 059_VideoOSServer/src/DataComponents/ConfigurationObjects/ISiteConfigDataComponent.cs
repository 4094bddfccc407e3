using System;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Site configuration data access component.
    /// </summary>
    internal interface ISiteConfigDataComponent : IDisposable
    {
        /// <summary>
        /// Queries the home site id.
        /// </summary>
        Site QueryHomeSite();
    }
}
