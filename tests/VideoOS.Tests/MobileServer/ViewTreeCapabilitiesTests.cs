/*
 * Checks that AddCapabilities copies a camera's authorization entries into a capabilities
 * dictionary, and adds the camera's latitude and longitude only when its last argument is true.
 */
extern alias MobileServer;

using System.Collections.Generic;
using VideoOS.Platform;
using Xunit;
using ViewGroupTreeExtensions = MobileServer::VideoOS.Mobile.Server.Service.ViewGroups.ViewGroupTreeExtensions;

namespace VideoOS.Tests.MobileServer
{
    /// <summary>
    /// What a camera of the view tree tells the client it may do, and where it stands on the map.
    /// </summary>
    public class ViewTreeCapabilitiesTests
    {
        [Fact]
        public void ACameraCarriesItsRightsAndItsPositionOnlyWhenTheMapAsksForIt()
        {
            // The first two constructor values are the ones the map assertions read back as
            // Latitude and Longitude.
            var camera = new Item { PositioningInformation = new PositioningInformation(55.5, 12.25, 90, 20, 60) };
            camera.Authorization["Live"] = "Yes";
            camera.Authorization["PTZ"] = "No";

            var inTree = new Dictionary<string, string>();
            ViewGroupTreeExtensions.AddCapabilities(inTree, camera, false);
            var onMap = new Dictionary<string, string>();
            ViewGroupTreeExtensions.AddCapabilities(onMap, camera, true);

            Assert.Equal("Yes", inTree["Live"]);
            Assert.Equal("No", inTree["PTZ"]);
            // Without the map flag no position key is written, even though the camera has
            // positioning information.
            Assert.False(inTree.ContainsKey("Latitude"));
            Assert.Equal("55.5", onMap["Latitude"]);
            Assert.Equal("12.25", onMap["Longitude"]);
        }
    }
}
