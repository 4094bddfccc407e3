using System;
using Autofac.Core;
using VideoOS.CommonUtility.Plugin;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.Plugin.GisMap;
using VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL;
using VideoOS.RemoteClient.Plugin.GisMap.IoC;
using VideoOS.UI.Common.IoC.DoNotUse;
using Xunit;

namespace VideoOS.Tests.RemoteClientPluginGisMap
{
    /// <summary>
    /// The Smart Map (093): a content type of the desktop client's plugin folder, whose container initialization adds
    /// the Smart Map control factory to the client's container.
    /// </summary>
    /// <remarks>
    /// The plug-in loader creates the plug-ins through their parameterless constructors. Under Mono the loader itself
    /// (038's PluginManager.LoadFromFolder) cannot list the types of this assembly, whose public classes derive from
    /// WPF's, so the tests create them as the loader would.
    /// </remarks>
    public class SmartMapPluginTests
    {
        [Fact]
        public void TheClientLoadsTheSmartMapAsAContentTypeThatMakesMapViewItems()
        {
            // The client is a WPF program, whose start registers the pack:// scheme of the plug-ins' icon URIs (WindowsBase).
            _ = System.IO.Packaging.PackUriHelper.UriSchemePack;
            var contentType = (ContentTypeBase)Activator.CreateInstance(typeof(GisMapContentType));

            Assert.IsAssignableFrom<IContentTypePlugin>(contentType);
            Assert.Equal(new Guid("D1B3FF07-B45C-485A-944B-9BD2814636BA"), ((IPlugin)contentType).Id);
            Assert.IsType<GisMapViewItem>(contentType.GenerateViewItem());
        }

        [Fact]
        public void ItsContainerInitializationRegistersTheSmartMapControlFactoryOfTheClient()
        {
            // As the client starts: the plug-ins' container initializations run before the container is built.
            var initialization = (IIocContainerInitialization)Activator.CreateInstance(typeof(IoCContainerInitialization));
            initialization.Initialize();
            var container = AutofacContainer.BuildContainer();

            Assert.True(container.ComponentRegistry.TryGetRegistration(new TypedService(typeof(ISmartMapControlFactory)), out var factory));
            Assert.Equal("VideoOS.RemoteClient.Plugin.GisMap.IoC.SmartMapControlFactory", factory.Activator.LimitType.FullName);
        }

        [Fact]
        public void TheDrarivelItemFetchAreaIsTheViewWidenedByHalfAndKeptInsideTheMap()
        {
            var view = new MapRectangle(new MapPoint(10, 6), new MapPoint(14, 2));

            // The view's 4 x 4 degrees around (12, 4) grow to 6 x 6.
            Rectangle area = DrarivelItemsUpdateStrategy.CalculateNewExtent(view, new MapRectangle(new MapPoint(-180, 90), new MapPoint(180, -90)));
            Assert.Equal(new[] { 9.0, 7.0, 15.0, 1.0 }, new[] { area.UpperLeft.X, area.UpperLeft.Y, area.LowerRight.X, area.LowerRight.Y });

            // Beyond the map's maximum extent the area stops at its edges.
            area = DrarivelItemsUpdateStrategy.CalculateNewExtent(view, new MapRectangle(new MapPoint(9.5, 6.5), new MapPoint(20, -20)));
            Assert.Equal(new[] { 9.5, 6.5, 15.0, 1.0 }, new[] { area.UpperLeft.X, area.UpperLeft.Y, area.LowerRight.X, area.LowerRight.Y });
        }
    }
}
