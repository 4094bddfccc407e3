/*
 * Adds the GIS map plugin's Autofac module to the shared container. The module registers the
 * ThinkGeo map control, a zoom handler, and single shared instances of the smart map control
 * factory, the marker factory and the transient state store.
 */
using Autofac;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Plugin.GisMap.SessionState;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap;
using VideoOS.UI.Common.IoC.DoNotUse;

namespace VideoOS.RemoteClient.Plugin.GisMap.IoC
{
	public class IoCContainerInitialization : IIocContainerInitialization
    {
        public void Initialize()
        {
            AutofacContainer.AddModules(new GisMapModule());
        }

        private class GisMapModule : Module
        {
            protected override void Load(ContainerBuilder builder)
            {
                // ExternallyOwned keeps Autofac from disposing map control instances; whoever
                // resolves one must dispose it.
                builder.RegisterType<ThinkGeoMapControl>().ExternallyOwned();
                // Without a lifetime modifier, every resolution of IZoomHandler gets a new
                // DefaultZoomHandler.
                builder.RegisterType<DefaultZoomHandler>().As<IZoomHandler>();
                // SingleInstance gives one factory for the container's lifetime, and with it one
                // owner of the shared alarm observable.
                builder.RegisterType<SmartMapControlFactory>().As<VideoOS.RemoteClient.Application.UI.SmartMap.ISmartMapControlFactory>().SingleInstance();
                builder.RegisterType<MarkerFactory>().As<IMarkerFactory>().SingleInstance();
                builder.RegisterType<SmartMapTransientStateStore>().As<ISmartMapTransientStateStore>().SingleInstance();
            }
        }
    }
}
