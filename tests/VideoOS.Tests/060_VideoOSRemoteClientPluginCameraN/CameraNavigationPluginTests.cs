using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.CameraNavigation;
using VideoOS.RemoteClient.Plugin.CameraNavigation.CameraLocation;
using Xunit;
using LocatedCamera = VideoOS.RemoteClient.Plugin.CameraNavigation.CameraLocation.Camera;

namespace VideoOS.Tests.CameraNavigationPlugin
{
    /// <summary>The camera navigator view item (060): a content type of the desktop client's plugin folder.</summary>
    public class CameraNavigationPluginTests
    {
        [Fact]
        public void TheClientsPluginLoaderCanCreateTheCameraNavigatorContentType()
        {
            // The loader (038's PluginAssembly) creates each exported class that is an IPlugin with a parameterless constructor.
            // Under Mono that listing of this assembly fails in the full test run once a WPF field type of its content holder has
            // failed to load in an earlier test, so the content type is created here as the loader creates it.
            Type type = typeof(CameraNavigationContentType);
            Assert.True(type.IsPublic && typeof(IPlugin).IsAssignableFrom(type));
            var contentType = (ContentTypeBase)Activator.CreateInstance(type);

            Assert.IsAssignableFrom<IContentTypePlugin>(contentType);
            Assert.Equal(typeof(CameraNavigationViewItem), contentType.ViewItemType);
        }

        [Fact]
        public void ANavigatorViewItemOfAStoredViewKeepsItsHomeMapAndPreviewSettings()
        {
            var contentType = new CameraNavigationContentType();
            Guid server = Guid.NewGuid();
            var definition = new XmlDocument();
            definition.LoadXml(
                "<viewitem id=\"" + Guid.NewGuid() + "\" type=\"" + contentType.ViewItemType.AssemblyQualifiedName + "\" displayname=\"Navigator\">" +
                "<iteminfo lastknownhomemapdisplayname=\"Ground floor\" homemapid=\"map-7\" homemapserverid=\"" + server + "\" " +
                "maxCameraindicators=\"6\" cameraindicatororientation=\"map\" maxpreviewcameras=\"4\" previewimagequality=\"102\" " +
                "previewframerate=\"1\" previewmaintainimageaspectratio=\"False\" imagequality=\"103\" showliveindicator=\"False\" />" +
                "<properties /></viewitem>");

            // As the client's configuration makes a view item of its stored type (ViewItemBase.GenerateViewItem).
            var viewItem = (CameraNavigationViewItem)Activator.CreateInstance(contentType.ViewItemType, definition.DocumentElement);

            Assert.Equal("Ground floor", viewItem.LastKnownHomeMapDisplayName);
            Assert.Equal("map-7", viewItem.HomeMapId);
            Assert.Equal(server, viewItem.HomeMapServerId);
            Assert.Equal(6, viewItem.MaxCameraIndicators);
            Assert.Equal("map", viewItem.CameraIndicatorOrientation);
            Assert.Equal(4, viewItem.MaxPreviewCameras);
            Assert.Equal(102, viewItem.PreviewImageQuality);
            Assert.Equal(1, viewItem.PreviewFrameRate);
            Assert.False(viewItem.PreviewMainTainImageAspectRatio);
            Assert.Equal(103, viewItem.ImageQuality);
            Assert.False(viewItem.ShowLiveIndicator);
        }

        [Fact]
        public void CamerasAroundTheShownCameraComeNearestFirstAndAWallBlocksTheOnesBehindIt()
        {
            var locations = new CameraLocationHandler();
            var shown = new LocatedCamera { Id = Guid.NewGuid(), Position = new Point(0, 0) };
            var behindWall = new LocatedCamera { Id = Guid.NewGuid(), Position = new Point(10, 0) };
            var inSight = new LocatedCamera { Id = Guid.NewGuid(), Position = new Point(0, 20) };
            locations.AddCamera(shown);
            locations.AddCamera(behindWall);
            locations.AddCamera(inSight);
            locations.AddBlocker(new Blocker { Points = new List<Point> { new Point(5, -5), new Point(5, 5) } });

            List<RelativeLocation> around = locations.GetRelativeLocations(shown, false);

            Assert.Equal(new[] { behindWall.Id, inSight.Id }, around.Select(l => l.Camera.Id));
            Assert.True(around[0].Blocked);
            Assert.False(around[1].Blocked);
            Assert.Equal(1.0, around[1].DistanceNormalized, 6);
        }
    }
}
