using System.Xml;
using VideoOS.EventServer.Shared;
using VideoOS.Event.Server.WebService.Map;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// Interface describing a GPS bounding box used to describe a visual element.
    /// </summary>
    public interface IBoundsStorage
    {
        /// <summary>
        /// Upper left or center position
        /// </summary>
        IPositionStorage UpperLeftOrCenterPosition { get; set; }

        /// <summary>
        /// Lower right position
        /// </summary>
        IPositionStorage LowerRightPosition { get; set; }

        /// <summary>
        /// Whether or not the bounds are real GPS coordinates.
        /// </summary>
        bool IsRealGPS { get; set; }

        /// <summary>
        /// Load the XML for a GPS bounding box.
        /// </summary>
        /// <param name="node">The XML Element to load data from.</param>
        void LoadXML(XmlElement node);

        /// <summary>
        /// Get the XML for the Bounds Storage element
        /// </summary>
        /// <param name="rootName">The root name of the XML element</param>
        /// <returns>The XML error with the root name as outer node.</returns>
        string GetXML(string rootName);
        /// <summary>
        /// Transformer for conversion of the WCF friendly data fromat and the internal type.
        /// </summary>
        /// <returns>The BoundsStorage as Bounds</returns>
        Bounds ToBounds();
    }

    /// <summary>
    /// Interface which supported a storage service for a Bounding Box.
    /// </summary>
    public interface IBoundsStorageFactory
    {
        /// <summary>
        /// Creates a new bounds storage object.
        /// </summary>
        /// <returns></returns>
        IBoundsStorage newObject();
        /// <summary>
        /// Creates a new copy of an existing object
        /// </summary>
        /// <param name="bounds">The bounds object from the raw WCF bounds type</param>
        /// <returns>The internally used bounds type copied from the transmission object.</returns>
        IBoundsStorage copyObject(Bounds bounds);
    }
}
