/*
 * Checks that the GIS data contracts survive the DataContractSerializer round trip used between
 * the WCF proxies and the GIS service. It covers derived item types, empty versus null arrays,
 * null elements, and properties this side does not know.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Item;
using Xunit;

namespace VideoOS.Tests.Gis
{
    public class GisMapDataTests
    {
        /// <summary>Writes and reads a message as the WCF proxies and the GIS service do.</summary>
        private static T Exchange<T>(T message)
        {
            // Writes into a memory stream, rewinds it and reads it back, so the result is a new
            // object graph built only from the serialized form.
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, message);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void AddedItemsCrossTheWireWithTheirOwnKindsAndFields()
        {
            var camera = new CameraMapItemData
            {
                Id = Guid.NewGuid(),
                LayerId = Guid.NewGuid(),
                Name = "Gate",
                DeviceId = Guid.NewGuid(),
                Position = new Position { X = 12.5, Y = 55.7 }
            };
            var location = new LocationMapItemData { Id = Guid.NewGuid(), Name = "Lobby" };

            // Items travel in a base-typed array, so each one must come back as its own derived
            // type with its own fields.
            var received = Exchange(new AddItemsParams { Keys = new MapItemData[] { camera, location } });

            Assert.Equal(2, received.Keys.Length);
            var receivedCamera = Assert.IsType<CameraMapItemData>(received.Keys[0]);
            Assert.Equal(camera.Id, receivedCamera.Id);
            Assert.Equal(camera.LayerId, receivedCamera.LayerId);
            Assert.Equal("Gate", receivedCamera.Name);
            Assert.Equal(camera.DeviceId, receivedCamera.DeviceId);
            Assert.Equal(12.5, receivedCamera.Position.X);
            Assert.Equal(55.7, receivedCamera.Position.Y);
            // A field left unset stays null after the round trip.
            Assert.Null(receivedCamera.Note);
            Assert.Equal("Lobby", Assert.IsType<LocationMapItemData>(received.Keys[1]).Name);
        }

        [Fact]
        public void EmptyAndNullArraysAndNullElementsStayApart()
        {
            // An empty array comes back empty and a null array comes back null. A null element
            // keeps its slot between its neighbours.
            Assert.Empty(Exchange(new AddItemsParams { Keys = new MapItemData[0] }).Keys);
            Assert.Null(Exchange(new AddItemsParams { Keys = null }).Keys);

            var received = Exchange(new AddItemsParams { Keys = new MapItemData[] { new MapItemData { Name = "a" }, null, new MapItemData { Name = "c" } } });
            Assert.Equal(new[] { "a", null, "c" }, received.Keys.Select(k => k?.Name));
        }

        [Fact]
        public void PropertiesFromANewerPeerAreKeptAndSentOn()
        {
            var fromNewerPeer = new AddItemsParams { Keys = new[] { new MapItemData { Name = "a" } } };
            fromNewerPeer.Keys[0].UnknownData = new[] { new DataProperty { Name = "Elevation", DataType = typeof(double).FullName, Value = 3.5 } };
            fromNewerPeer.UnknownData = new[] { new DataProperty { Name = "Priority", DataType = typeof(int).FullName, Value = 7 } };

            // The message is passed through twice, as if relayed by a peer that knows neither
            // property.
            var passedOn = Exchange(Exchange(fromNewerPeer));

            Assert.Equal("a", passedOn.Keys.Single().Name);
            DataProperty elevation = passedOn.Keys[0].UnknownData.Single();
            Assert.Equal("Elevation", elevation.Name);
            // The values keep their CLR types, 3.5 as a double and 7 as an int, with DataType
            // naming each by its full type name.
            Assert.Equal(3.5, elevation.Value);
            Assert.Equal(7, passedOn.UnknownData.Single().Value);
        }
    }
}
