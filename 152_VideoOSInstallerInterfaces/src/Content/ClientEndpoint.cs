using System;
using System.Runtime.CompilerServices;

namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Representation of a client endpoint.
    /// </summary>
    public class ClientEndpoint
    {
        /// <summary>
        /// Gets the ID.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets the display name as a key.
        /// </summary>
        public string DisplayNameKey { get; }

        /// <summary>
        /// Gets the assembly qualified type name of an <see cref="IRegisterImplementation" />.
        /// </summary>
        public string RegisterImplementationType { get; }

        /// <summary>
        /// Gets the ID of the server group this endpoint depends on.
        /// </summary>
        public Guid ServerGroupDependency { get; }

        /// <summary>
        /// Gets the assembly qualified type name of an <see cref="ISetServerAddressImplementation"/>.
        /// </summary>
        public string SetServerAddressImplementationType { get; }

        /// <summary>
        /// Create a new <see cref="ClientEndpoint"/>
        /// </summary>
        /// <param name="id">id cannot be <see cref="Guid.Empty"/></param>
        /// <param name="displayNameKey">The display name as key.</param>
        /// <param name="registerImplementationType">The assembly qualified type name of en <see cref="IRegisterImplementation"/>.</param>
        /// <param name="setServerAddressImplementationType">The assembly qualified type name of an <see cref="ISetServerAddressImplementation"/></param>
        /// <param name="serverGroupDependency">The ID of the server group this endpoint depends on.</param>
        public ClientEndpoint(
            Guid id,
            string displayNameKey,
            string registerImplementationType,
            string setServerAddressImplementationType,
            Guid serverGroupDependency)
        {
            // At least one of the two implementation type names must be given, otherwise the
            // endpoint would have nothing to register.
            if (registerImplementationType == null && setServerAddressImplementationType == null)
            {
                throw new InvalidOperationException("All registrars are null");
            }

            // Guid.Empty is rejected since the ID must identify the endpoint;
            // ServerGroupDependency may be Empty.
            if (!(id != Guid.Empty))
            {
                throw new ArgumentException($"{nameof(id)} cannot be Guid.Empty");
            }

            Id = id;
            DisplayNameKey = displayNameKey;
            RegisterImplementationType = registerImplementationType;
            SetServerAddressImplementationType = setServerAddressImplementationType;
            ServerGroupDependency = serverGroupDependency;
        }
    }
}
