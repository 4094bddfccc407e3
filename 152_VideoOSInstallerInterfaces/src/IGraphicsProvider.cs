using System.Collections.Generic;

namespace VideoOS.Installer.Interfaces
{
    /// <summary>
    /// Interface for providing access to installer graphics.
    /// </summary>
    public interface IGraphicsProvider
    {
        /// <summary>
        /// Gets a list of available graphics with their metadata.
        /// </summary>
        /// <returns>List of GraphicsInfo objects describing available graphics.</returns>
        List<GraphicsInfo> GetGraphics();
    }
}
