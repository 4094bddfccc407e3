using System;
namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to hardware definition component.
    /// </summary>
    public interface IHardwareDefinitionComponent : IDisposable
    {
        /// <summary>
        /// Query definition for digest.
        /// </summary>
        /// <param name="digest"></param>
        /// <returns></returns>
        string QueryDefinition(string digest);

    }
}
