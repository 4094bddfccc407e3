/*
 * Loads a client registrar from an authenticated assembly and exposes its registration steps as
 * StatusContainer results. CreateInstance loads and checks the object through the base class, then
 * selects a V2 or V1 wrapper by the object's interface names. The remaining members forward to
 * that wrapper, so CreateInstance must come first. After that, the interface documents the order
 * Initialize, PreRegisterClient, RegisterClient, PostRegisterClient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    public class ClientRegistrationContainer : RegistrationContainerBase, IClientRegistrationV2
    {
        /// <inheritdoc cref="IClientRegistrationV2.CleanUp"/>
        public StatusContainer CleanUp()
        {
            return Status.SuccessStatus().ToContainerStatus();
        }

        /// <inheritdoc cref="IRegistrationContainer.CreateInstance"/>
        public override void CreateInstance(string assemblyLocation, string assemblyQualifiedName)
        {
            base.CreateInstance(assemblyLocation, assemblyQualifiedName);
            EnsureCompatibility();
        }

        private void EnsureCompatibility()
        {
            var typeInterfaces = RegistrarObject.GetType().GetInterfaces().Select(x => x.Name);
            // Materializes the reflected names once so that both Contains checks below reuse one
            // list.
            var typeInterfacesList = typeInterfaces as IList<string> ?? typeInterfaces.ToList();
            // V2 is tested first, so a registrar implementing both interfaces gets the V2 wrapper.
            // Matching is by simple name, and the wrapper's cast throws InvalidCastException if a
            // same-named interface is a different type.
            if (typeInterfacesList.Contains(nameof(IClientRegistrationV2)))
            {
                _wrappedRegistrar = new ClientRegistrationRegistrarWrapperV2(RegistrarObject);
                return;
            }

            if (typeInterfacesList.Contains(nameof(IClientRegistration)))
            {
                _wrappedRegistrar = new ClientRegistrationRegistrarWrapperV1(RegistrarObject);
                return;
            }

            throw new InvalidCastException(
                FormattableString.Invariant($"Unable to wrap the type {RegistrarObject.GetType()} to a known interface"));
        }


        /// <inheritdoc cref="IClientRegistrationV2.Initialize"/>
        public StatusContainer Initialize(ILogger logger)
        {
            return _wrappedRegistrar.Initialize(logger).ToContainerStatus();
        }

        /// <inheritdoc cref="IClientRegistrationV2.PreRegisterClient"/>
        public StatusContainer PreRegisterClient()
        {
            return _wrappedRegistrar.PreRegisterClient().ToContainerStatus();
        }

        /// <inheritdoc cref="IClientRegistrationV2.RegisterClient"/>
        public StatusContainer RegisterClient(CredentialContainer identityServerCredentials, Uri authorizationService)
        {
            // The credentials stay in their encrypted container form up to the wrapper, which
            // converts them to the type its registrar version accepts.
            return _wrappedRegistrar.RegisterClient(identityServerCredentials, authorizationService).ToContainerStatus();
        }

        /// <inheritdoc cref="IClientRegistrationV2.PostRegisterClient"/>
        public StatusContainer PostRegisterClient()
        {
            return _wrappedRegistrar.PostRegisterClient().ToContainerStatus();
        }

        private IWrappedClientRegistration _wrappedRegistrar;
    }
}
