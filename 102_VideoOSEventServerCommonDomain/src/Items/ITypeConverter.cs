using System;

namespace VideoOS.EventServer.Common.Domain.Items
{
    /// <summary>
    /// Interface for the common VideoOS.Platform functionality that converts to and from client-specific
    /// data types.
    /// </summary>
    public interface ITypeConverter : IFullyQualifiedIdentifierProvider
    {
        /// <summary>
        /// Maps a visual element object type to a platform kind guid.
        /// </summary>
        Guid GetKind(Guid visualElementObjectType);
    }
}
