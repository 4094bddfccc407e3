/*
 * Adds pending client endpoints and configuration elements, local management server checks, and
 * nullable secure states to the installed-state queries of its base interface.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.ServerConfigurator.Interfaces
{
    public interface IClientRegistrationQueryModel : INonvolatileClientRegistrationQueryModel
    {
        bool UseLocalManagementServer();
        bool IsLocalManagementServerPresent();
        /// <summary>
        /// These are the items still to be installed, separate from the installed ones listed by
        /// the base interface.
        /// </summary>
        IEnumerable<ClientEndpointConfiguration> ClientEndpointsToBeInstalled { get; }
        IEnumerable<SystemConfigurationElement> ConfigurationElementsToBeInstalled { get; }
        
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "There is underlying code fetching the secure state.")]
        bool? GetSecureState();

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "There is underlying code fetching the secure state.")]
        bool? GetServerGroupSecureState();
    }
}
