/*
 * Checks that GetMetadataStream parses a packet of UTF-8 XML into video analytics items, frames,
 * objects and their boxes. It also checks that XML whose root is not an ONVIF metadata stream
 * makes the call throw. Each test builds the packet bytes in place, so the XML text is the only
 * input.
 */
using System;
using System.Text;
using VideoOS.Platform.Metadata;
using Xunit;

namespace VideoOS.Tests.BoundingBoxes
{
    /// <summary>
    /// The client's bounding box provider reads each metadata packet as an ONVIF metadata stream and draws its objects' boxes.
    /// </summary>
    public class MetadataStreamTests
    {
        [Fact]
        public void AnOnvifPacketGivesItsFramesObjectsBoxesAndTransformations()
        {
            var packet = new MetadataContent(Encoding.UTF8.GetBytes(
                "<tt:MetadataStream xmlns:tt=\"http://www.onvif.org/ver10/schema\"><tt:VideoAnalytics><tt:Frame UtcTime=\"2024-03-05T10:00:00Z\">" +
                "<tt:Transformation><tt:Translate x=\"-1\" y=\"1\"/><tt:Scale x=\"0.5\" y=\"-0.5\"/></tt:Transformation>" +
                "<tt:Object ObjectId=\"7\"><tt:Appearance><tt:Shape><tt:BoundingBox left=\"0.1\" top=\"0.2\" right=\"0.3\" bottom=\"0.4\"/></tt:Shape></tt:Appearance></tt:Object>" +
                "</tt:Frame></tt:VideoAnalytics></tt:MetadataStream>"));

            // The nested Assert.Single calls need exactly one analytics item holding exactly one
            // frame, so an extra or missing element fails here before any field is checked.
            Frame frame = Assert.Single(Assert.Single(packet.GetMetadataStream().VideoAnalyticsItems).Frames);
            Assert.Equal(new DateTime(2024, 3, 5, 10, 0, 0, DateTimeKind.Utc), frame.UtcTime.ToUniversalTime());
            Assert.Equal(0.5f, frame.Transformation.Scale.X);
            Assert.Equal(-1f, frame.Transformation.Translate.X);
            OnvifObject obj = Assert.Single(frame.Objects);
            Assert.Equal(7, obj.ObjectId);
            Assert.Equal(0.3f, obj.Appearance.Shape.BoundingBox.Right);
            Assert.Equal(0.4f, obj.Appearance.Shape.BoundingBox.Bottom);
            // The transformation in the XML belongs to the frame, not to the object's appearance,
            // so the appearance must come back without one.
            Assert.Null(obj.Appearance.Transformation);
        }

        [Fact]
        public void APacketThatIsNoMetadataStreamIsRefused()
        {
            var packet = new MetadataContent(Encoding.UTF8.GetBytes("<Event xmlns=\"urn:other\"/>"));

            Assert.Throws<InvalidOperationException>(() => packet.GetMetadataStream());
        }
    }
}
