/*
 * Autofac module that, when loaded into a container, registers EvidenceLockManager as the service
 * resolved for IEvidenceLockManager.
 */
using Autofac;
using VideoOS.RemoteClient.Application.Components.EvidenceLock;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Application.Components
{
    public class ApplicationComponentsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // No lifetime is set, so Autofac's default applies and each resolution creates a new
            // EvidenceLockManager.
            builder.RegisterType<EvidenceLockManager>()
                .As<IEvidenceLockManager>();
        }
    }
}
