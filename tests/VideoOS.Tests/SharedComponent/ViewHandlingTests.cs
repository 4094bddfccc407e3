/*
 * Tests the view handling helpers. View items are built by type and parsed back from their partial
 * XML, views are built from a layout XML with one Empty item per tile, views are resized to square
 * grids, and nested view groups are round-tripped through their full XML. The first test covers
 * the error path to a management server that does not answer. Most checks pair a build step with a
 * read back of the XML it produced, and each expected failure is pinned to a specific exception
 * type, inner exception or message.
 */
using System;
using System.Net;
using System.Net.Sockets;
using VideoOS.Common.SharedComponent;
using VideoOS.Common.SharedComponent.ViewHandlingVmoImplementation;
using VideoOS.Management.Client;
using VideoOS.Management.Client.ViewerClient;
using Xunit;

namespace VideoOS.Tests.SharedComponent
{
    public class ViewHandlingTests
    {
        /// <summary>
        /// The system picks the port and the listener releases it straight away, so nothing is
        /// expected to listen there.
        /// </summary>
        private static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void ViewGroupsOfAManagementServerThatIsNotThereEndInTheViewHandlingError()
        {
            var server = new ManagementServer(new ServerConnection("127.0.0.1") { ServerPort = ClosedPort() });
            var viewGroupData = ViewGroupData.CreateFromXMLDefinition(@"<viewgroup xmlns=""""><properties /></viewgroup>");

            // The connection failure must come out as a SharedComponentException with this fixed
            // message, wrapping the VmoException.
            var setError = Assert.Throws<SharedComponentException>(() => VMOViewHandling.SetViewGroupData(Guid.NewGuid(), viewGroupData, server.SmartClient));
            Assert.Equal("An error occured in SetViewGroupData", setError.Message);
            Assert.IsType<VmoException>(setError.InnerException);
        }

        /// <summary>
        /// Two tiles side by side, each 500 wide and 1000 high, placed at X 0 and X 500.
        /// </summary>
        private const string TwoTileLayoutXml =
            @"<ViewLayout ViewLayoutType=""Layout1p1"" Id=""5a6e2d4c-0000-4000-8000-000000000001""><ViewItems>"
            + @"<ViewItem><Position><X>0</X><Y>0</Y></Position><Size><Width>500</Width><Height>1000</Height></Size></ViewItem>"
            + @"<ViewItem><Position><X>500</X><Y>0</Y></Position><Size><Width>500</Width><Height>1000</Height></Size></ViewItem>"
            + @"</ViewItems></ViewLayout>";

        [Fact]
        public void ViewItemsAreWrittenAndReadBackByTheirType()
        {
            Guid itemId = Guid.NewGuid();
            Guid cameraId = Guid.NewGuid();

            ViewItemData camera = ViewHandling.CreateViewItem(ViewItemType.Camera, itemId, "Entrance", cameraId, "Entrance camera");
            // GetViewItemInformation returns true for well-formed item XML and gives back the item
            // type, the item id and the camera id that were written.
            Assert.True(ViewHandling.GetViewItemInformation(camera.PartialXML, out ViewItemType type, out Guid id, out Guid readCameraId));
            Assert.Equal(ViewItemType.Camera, type);
            Assert.Equal(itemId, id);
            Assert.Equal(cameraId, readCameraId);
            // When no smart client id is passed, the attribute is left out entirely.
            Assert.DoesNotContain(ViewHandling.SmartClientIdAttributeName, camera.PartialXML);

            // The optional last argument is written as the smartClientId attribute. An Empty item
            // reads back Guid.Empty as its camera id.
            ViewItemData empty = ViewHandling.CreateViewItem(ViewItemType.Empty, itemId, "Empty", Guid.Empty, "", "1b0e9e3a-0000-4000-8000-000000000002");
            Assert.Contains(@"smartClientId=""1b0e9e3a-0000-4000-8000-000000000002""", empty.PartialXML);
            Assert.True(ViewHandling.GetViewItemInformation(empty.PartialXML, out type, out id, out readCameraId));
            Assert.Equal(ViewItemType.Empty, type);
            Assert.Equal(Guid.Empty, readCameraId);

            // Truncated XML makes the parse return false, and the out values are reset to Unknown
            // and Guid.Empty rather than left at the Empty item's values from the previous call.
            Assert.False(ViewHandling.GetViewItemInformation("<viewitem", out type, out id, out readCameraId));
            Assert.Equal(ViewItemType.Unknown, type);
            Assert.Equal(Guid.Empty, id);

            // An Unknown type is refused with NotSupportedException. An empty name surfaces
            // directly as ArgumentNullException. A camera item with no camera name is wrapped, as
            // a SharedComponentException holding an ArgumentException.
            Assert.Throws<NotSupportedException>(() => ViewHandling.CreateViewItem(ViewItemType.Unknown, itemId, "Other", cameraId, "Entrance camera"));
            Assert.Throws<ArgumentNullException>(() => ViewHandling.CreateViewItem(ViewItemType.Empty, itemId, "", Guid.Empty, ""));
            var noCameraName = Assert.Throws<SharedComponentException>(() => ViewHandling.CreateViewItem(ViewItemType.Camera, itemId, "Entrance", cameraId, ""));
            Assert.IsType<ArgumentException>(noCameraName.InnerException);
        }

        [Fact]
        public void AViewFromALayoutHasAnEmptyItemInEachTileAndSurvivesItsFullXml()
        {
            ViewData view = ViewHandling.CreateViewDataFromViewLayout(TwoTileLayoutXml, "Lobby");

            Assert.Equal("Lobby", view.Name);
            Assert.Equal(2, view.ViewItemsInfo.Count);
            Assert.All(view.ViewItemsInfo, item => Assert.Equal(ViewItemType.Empty, item.ViewItemData.ViewItemType));
            // The second tile keeps its layout position (500, 0) and size 500×1000. Its
            // PositionNumber of 1 matches its index in ViewItemsInfo.
            Assert.Equal(new System.Drawing.Point(500, 0), view.ViewItemsInfo[1].SizeAndLocation.Location);
            Assert.Equal(new System.Drawing.Size(500, 1000), view.ViewItemsInfo[1].SizeAndLocation.Size);
            Assert.Equal(1, view.ViewItemsInfo[1].SizeAndLocation.PositionNumber);

            // The round trip through GetFullXML must keep the view id and the item ids, and the
            // copy that comes back must report the same layout.
            ViewData read = ViewData.CreateFromXML(view.GetFullXML());
            Assert.Equal(view.Id, read.Id);
            Assert.Equal(view.ViewItemsInfo[1].ViewItemData.Id, read.ViewItemsInfo[1].ViewItemData.Id);
            Assert.True(read.HasSameLayout(view));

            // Index 2 is past the two existing tiles, 0 and 1, so it is refused.
            Assert.Throws<ArgumentException>(() => view.SetViewItemData(2, view.ViewItemsInfo[0].ViewItemData.PartialXML));
            // Both empty layout XML and unreadable layout XML are reported as
            // SharedComponentException, and the unreadable case carries a fixed message.
            Assert.Throws<SharedComponentException>(() => ViewHandling.CreateViewDataFromViewLayout("", "Lobby"));
            var badLayout = Assert.Throws<SharedComponentException>(() => ViewHandling.CreateViewDataFromViewLayout("<ViewLayout", "Lobby"));
            Assert.Equal("Error while reading the viewLayoutxml", badLayout.Message);
        }

        [Fact]
        public void AViewIsResizedToAKnownSquareLayoutOnlyBetweenTwoAndFive()
        {
            ViewData view = ViewHandling.CreateViewDataFromViewLayout(TwoTileLayoutXml, "Lobby");

            // Sizes 1 and 6 lie outside the accepted range of 2 to 5.
            Assert.Throws<SharedComponentException>(() => view.ResizeView(1));
            Assert.Throws<SharedComponentException>(() => view.ResizeView(6));

            // Size 3 gives a 3×3 grid of 9 items. Each tile is 333 wide, which is 1000 divided by
            // 3 with the remainder dropped.
            view.ResizeView(3);
            Assert.Equal(9, view.ViewItemsInfo.Count);
            Assert.Equal(new System.Drawing.Size(333, 333), view.ViewItemsInfo[8].SizeAndLocation.Size);
            Assert.Throws<SharedComponentException>(() => view.ResizeView(2));
        }

        [Fact]
        public void AViewGroupIsReadWithItsGroupsAndViews()
        {
            ViewData view = ViewHandling.CreateViewDataFromViewLayout(TwoTileLayoutXml, "Lobby");
            // Builds a view group containing a group, a subgroup and, inside the subgroup, the
            // view added from its partial XML.
            var viewGroup = ViewGroupData.CreateFromXMLDefinition(@"<viewgroup xmlns=""""><properties /></viewgroup>");
            GroupData group = viewGroup.AddGroupData(@"<group id=""3c9f1a10-0000-4000-8000-000000000003"" displayname=""Floor 1"" shortcut=""""><properties /></group>");
            GroupData subGroup = group.AddGroupData(@"<group id=""3c9f1a10-0000-4000-8000-000000000004"" displayname=""Doors"" shortcut=""""><properties /></group>");
            ViewData added = subGroup.AddViewData(view.PartialXML);

            // Everything below is read from the copy parsed back from the full XML, so the
            // nesting, names and ids must survive serialization.
            ViewGroupData read = ViewGroupData.CreateFromXML(viewGroup.GetFullXML());

            GroupData readGroup = Assert.Single(read.Groups);
            Assert.Equal("Floor 1", readGroup.Name);
            GroupData readSubGroup = Assert.Single(readGroup.Groups);
            Assert.Equal(new Guid("3c9f1a10-0000-4000-8000-000000000004"), readSubGroup.Id);
            ViewData readView = Assert.Single(readSubGroup.Views);
            Assert.Equal("Lobby", readView.Name);
            Assert.Equal(2, readView.ViewItemsInfo.Count);
            Assert.Equal(added.ViewItemsInfo[0].ViewItemData.Id, readView.ViewItemsInfo[0].ViewItemData.Id);

            // Empty XML is refused as a SharedComponentException.
            Assert.Throws<SharedComponentException>(() => ViewGroupData.CreateFromXML(""));
        }
    }
}
