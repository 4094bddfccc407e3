using System;
using System.Collections.Generic;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// External registration methods.
    /// </summary>
    public interface IInnerRegistration
    {
        /// <summary>
        /// Executes external InnerRegistration.Initialize
        /// </summary>
        /// <param name="results">List of results from previous executions along the way.</param>
        /// <returns>True on success, false otherwise.</returns>
        bool Initialize(Dictionary<Type, Object> results);

        /// <summary>
        /// Executes external InnerRegistration.Register
        /// </summary>
        /// <param name="results">List of results from previous executions along the way.</param>
        /// <returns>True on success, false otherwise.</returns>
        bool Register(Dictionary<Type, Object> results);
    }
}
