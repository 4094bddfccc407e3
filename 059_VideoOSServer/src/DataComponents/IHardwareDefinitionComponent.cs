using System;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// Hardware definition data access component.
    /// </summary>
    internal interface IHardwareDefinitionComponent : IDisposable
    {
        /// <summary>
        /// Queries for definition xml based on digest.
        /// </summary>
        /// <param name="digest">The digest.</param>
        /// <returns>The hardware definition xml.</returns>
        string QueryDefinition(string digest);
    }
}
