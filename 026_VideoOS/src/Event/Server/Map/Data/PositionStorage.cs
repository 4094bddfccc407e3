using System.Diagnostics.CodeAnalysis;
using System.Xml;
using VideoOS.EventServer.Shared;
using VideoOS.Event.Server.WebService.Map;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// Interface defining a position with GPS coordinates that is used by BoundsStorage.
    /// </summary>
    public interface IPositionStorage
    {
        /// <summary>
        /// GPS latitude
        /// </summary>
        double Latitude { get; set; }
        /// <summary>
        /// GPS longitude
        /// </summary>
        double Longitude { get; set; }
        /// <summary>
        /// GPS altitude
        /// </summary>
        double Altitude { get; set; }
        /// <summary>
        /// GPS angle
        /// </summary>
        double Angle { get; set; }

        /// <summary>
        /// Load the XML to set the GPS values correctly
        /// </summary>
        /// <param name="node">The XML elements to parse</param>
        void LoadXML(XmlElement node);

        /// <summary>
        /// Get the XML definition to save for the Position element.
        /// </summary>
        /// <param name="rootName">The name of the magement point</param>
        /// <returns>The XML describtion of the object.</returns>
        string GetXML(string rootName);
        /// <summary>
        /// Convert between the internal datastructure of the positioning and the WCF friendly data.
        /// </summary>
        /// <returns>The position as a usable datastructure for the map service.</returns>
        Position ToPosition();
    }

    /// <summary>
    /// Interface for the factory to retrieve and create a position storage.
    /// </summary>
    public interface IPositionStorageFactory
    {
        /// <summary>
        /// Creates a new position storage object.
        /// </summary>
        /// <returns>The new positiion object.</returns>
        IPositionStorage newObject();
        /// <summary>
        /// Copies a position from the WCF friendly format to the internal used format.
        /// </summary>
        /// <param name="position">The position object to copy from.</param>
        /// <returns>A copy of the position object.</returns>
        IPositionStorage copyObject(Position position);
    }
}
