using System;
using System.Runtime.CompilerServices;

namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Representation of a server endpoint.
    /// </summary>
    public class ServerEndpoint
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
        /// Gets the ID of the server certificate group, this server endpoint depends on.
        /// </summary>
        public Guid CertificateGroupId { get; }

        /// <summary>
        /// Gets the assembly qualified type name of an <see cref="IApplyCertificateImplementation" />.
        /// </summary>
        public string ApplyCertificateImplementation { get; }

        /// <summary>
        /// Gets the assembly qualified type name of an <see cref="IRegisterThisServerImplementation" />.
        /// </summary>
        public string RegisterThisServerImplementationType { get; }

        /// <summary>
        /// Gets the assembly qualified type name of an <see cref="ISetSqlServerImplementation" />.
        /// </summary>
        public string SetSqlServerImplementationType { get; }

        /// <summary>
        /// Create a new <see cref="ServerEndpoint"/>
        /// </summary>
        /// <param name="id">id cannot be <see cref="Guid.Empty"/></param>
        /// <param name="displayNameKey">The display name as key.</param>
        /// <param name="certificateGroupId">The ID of the server certificate group.</param>
        /// <param name="applyCertificateImplementation">The assembly qualified type name of an <see cref="IApplyCertificateImplementation"/> instance.</param>
        public ServerEndpoint(
            Guid id,
            string displayNameKey,
            Guid certificateGroupId,
            string applyCertificateImplementation) : this(id, displayNameKey, certificateGroupId, applyCertificateImplementation, null, null)
        {
        }

        /// <summary>
        /// Create a new <see cref="ServerEndpoint"/>
        /// </summary>
        /// <param name="id">id cannot be <see cref="Guid.Empty"/></param>
        /// <param name="displayNameKey">The display name as key.</param>
        /// <param name="certificateGroupId">The ID of the server certificate group.</param>
        /// <param name="applyCertificateImplementation">The assembly qualified type name of an <see cref="IApplyCertificateImplementation"/> instance.</param>
        /// <param name="registerThisServerImplementationType">The assembly qualified type name of an <see cref="IRegisterThisServerImplementation"/> instance.</param>
        /// <param name="setSqlServerImplementationType">The assembly qualified type name of an <see cref="ISetSqlServerImplementation"/> instance.</param>
        public ServerEndpoint(Guid id,
            string displayNameKey,
            Guid certificateGroupId,
            string applyCertificateImplementation,
            string registerThisServerImplementationType,
            string setSqlServerImplementationType)
        {
            // The two checks make certificateGroupId and applyCertificateImplementation go
            // together: both set or both absent.
            if (certificateGroupId == Guid.Empty && applyCertificateImplementation != null)
            {
                throw new ArgumentException($"{nameof(applyCertificateImplementation)} must be null when {nameof(certificateGroupId)} is Guid.Empty");
            }

            if (certificateGroupId != Guid.Empty && applyCertificateImplementation == null)
            {
                throw new ArgumentException($"{nameof(certificateGroupId)} must be Guid.Empty when {nameof(applyCertificateImplementation)} is null");
            }

            // At least one implementation must be given; an endpoint with a group but no other
            // registrar is allowed.
            if (applyCertificateImplementation == null && registerThisServerImplementationType == null &&
                setSqlServerImplementationType == null)
            {
                throw new InvalidOperationException("All registrars are null");
            }

            // ID is checked after the others, so invalid combinations are reported even when the
            // ID is also empty.
            if (!(id != Guid.Empty))
            {
                throw new ArgumentException($"{nameof(id)} cannot be Guid.Empty");
            }

            this.Id = id;
            this.DisplayNameKey = displayNameKey;
            this.CertificateGroupId = certificateGroupId;
            this.ApplyCertificateImplementation = applyCertificateImplementation;
            this.RegisterThisServerImplementationType = registerThisServerImplementationType;
            this.SetSqlServerImplementationType = setSqlServerImplementationType;
        }
    }
}
