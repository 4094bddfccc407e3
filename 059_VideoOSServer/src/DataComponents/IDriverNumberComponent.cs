using System;
using System.Collections.Generic;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// Driver number data access component.
    /// </summary>
    internal interface IDriverNumberComponent : IDisposable
    {
        /// <summary>
        /// Updates the name of driver numbers asociated with drivers.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        IDictionary<Guid, int> UpdateDriverNumbers(IDictionary<Guid, int> parameter);
    }
}
