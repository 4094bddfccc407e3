/*
 * A rectangle or centred area made of two stored positions, a real-GPS flag, XML load and save,
 * and conversion to Bounds.
 */
using System.Xml;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public interface IBoundsStorage
    {
        IPositionStorage UpperLeftOrCenterPosition { get; set; }

        IPositionStorage LowerRightPosition { get; set; }

        bool IsRealGPS { get; set; }

        void LoadXML(XmlElement node);

        string GetXML(string rootName);

        Bounds ToBounds();
    }
}
