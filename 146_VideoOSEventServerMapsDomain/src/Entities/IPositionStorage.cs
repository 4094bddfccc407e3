/*
 * A stored position with latitude, longitude, altitude and angle, XML load and save, and
 * conversion to Position.
 */
using System.Xml;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public interface IPositionStorage
    {
        double Latitude { get; set; }

        double Longitude { get; set; }

        double Altitude { get; set; }

        double Angle { get; set; }

        void LoadXML(XmlElement node);

        string GetXML(string rootName);

        Position ToPosition();
    }
}
