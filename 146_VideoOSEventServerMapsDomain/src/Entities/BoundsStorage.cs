/*
 * Holds bounds as two position storages and a flag, and converts between the Bounds data contract,
 * nested XML and back. Position storages come from an IPositionStorageFactory, which is the
 * default PositionStorageFactory unless one is passed in. LoadXML and GetXML both hand the
 * position elements to those storages. GetXML output has the shape LoadXML reads, and ToBounds
 * turns the stored state into a new Bounds.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public class BoundsStorage : IBoundsStorage
    {
        private IPositionStorage _upperLeftOrCenterPosition;
        private IPositionStorage _lowerRightPosition;
        private bool _isRealGPS;
        /// <summary>
        /// Fixed en-US culture used for the isRealGPS text on load and save, so the result does not
        /// depend on the thread's culture.
        /// </summary>
        private CultureInfo _cultureInfo;

        /// <summary>
        /// Default factory; the constructor taking a factory replaces it, and the Bounds-copying
        /// constructor uses this default.
        /// </summary>
        private readonly IPositionStorageFactory _positionStorageFactory = 
            new PositionStorageFactory();

        public BoundsStorage()
        {
            _cultureInfo = new CultureInfo("en-US");
        }

        /// <summary>
        /// Copies each position into a new storage through the factory, so later changes to the
        /// Bounds do not affect this object; a null position stays null.
        /// </summary>
        public BoundsStorage(Bounds bounds) : this()
        {
            UpperLeftOrCenterPosition = null;
            if (bounds.UpperLeftOrCenterPosition != null)
                UpperLeftOrCenterPosition = _positionStorageFactory.copyObject(bounds.UpperLeftOrCenterPosition);
            LowerRightPosition = null;
            if (bounds.LowerRightPosition != null)
                LowerRightPosition = _positionStorageFactory.copyObject(bounds.LowerRightPosition);
            IsRealGPS = bounds.IsRealGPS;
        }

        /// <summary>
        /// Field initializers and the parameterless constructor run first, then the given factory
        /// replaces the default for all later LoadXML calls.
        /// </summary>
        public BoundsStorage(IPositionStorageFactory positionStorageFactory) : this()
        {
            _positionStorageFactory = positionStorageFactory;
        }

        public virtual IPositionStorage UpperLeftOrCenterPosition
        {
            get { return _upperLeftOrCenterPosition; }
            set { _upperLeftOrCenterPosition = value; }
        }

        public virtual IPositionStorage LowerRightPosition
        {
            get { return _lowerRightPosition; }
            set { _lowerRightPosition = value; }
        }

        public virtual Boolean IsRealGPS
        {
            get { return _isRealGPS; }
            set { _isRealGPS = value; }
        }

        /// <summary>
        /// Only parts whose elements are present are overwritten; a missing
        /// upperLeftOrCenterPosition, lowerRightPosition or isRealGPS element leaves the current
        /// value as it was.
        /// </summary>
        public virtual void LoadXML(System.Xml.XmlElement node)
        {
            XmlElement innerNode = node["upperLeftOrCenterPosition"];
            if (innerNode != null)
            {
                // Each position element that is present gets a new storage, so a position stored
                // earlier is replaced rather than updated.
                var storage = _positionStorageFactory.newObject();
                storage.LoadXML(innerNode);
                _upperLeftOrCenterPosition = storage;
            }

            innerNode = node["lowerRightPosition"];
            if (innerNode != null)
            {
                var storage = _positionStorageFactory.newObject();
                storage.LoadXML(innerNode);
                _lowerRightPosition = storage;
            }

            innerNode = node["isRealGPS"];
            // True only for the text true in any letter case; False, an empty element or any other
            // text sets the flag to false.
            if (innerNode != null)
                _isRealGPS = innerNode.InnerText.ToLower(_cultureInfo).Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// With both positions set and root name bounds, writes a bounds element holding
        /// upperLeftOrCenterPosition and lowerRightPosition as each storage's own GetXML produces
        /// them, then isRealGPS as True or False. A null position is left out, and LoadXML then
        /// keeps its current value for that position.
        /// </summary>
        public virtual string GetXML(string rootName)
        {
            using (var ms = new MemoryStream())
            {
                var xmlWriterSettings = new XmlWriterSettings
                                        {
                                            Encoding = Encoding.UTF8,
                                            OmitXmlDeclaration = true
                                        };

                using (var xTextWriter = XmlWriter.Create(ms, xmlWriterSettings))
                {
                    xTextWriter.WriteStartElement(rootName);
                    {
                        // WriteNode copies the position's serialized element, read back from its
                        // XML string, into this writer so it nests under the root.
                        if (_upperLeftOrCenterPosition != null)
                            xTextWriter.WriteNode(SecureXmlReader.Create(_upperLeftOrCenterPosition.GetXML("upperLeftOrCenterPosition")), true);
                        if (_lowerRightPosition != null)
                            xTextWriter.WriteNode(SecureXmlReader.Create(_lowerRightPosition.GetXML("lowerRightPosition")), true);
                        xTextWriter.WriteElementString("isRealGPS", _isRealGPS.ToString(_cultureInfo));
                    }
                    xTextWriter.WriteEndElement();

                    // Flush before rewinding so the stream holds the complete element when it is
                    // read back.
                    xTextWriter.Flush();

                    ms.Seek(0, SeekOrigin.Begin);
                    return (new StreamReader(ms, Encoding.UTF8).ReadToEnd());
                }
            }
        }

        /// <summary>
        /// Builds a new Bounds with new Position objects from ToPosition, so the result shares no
        /// objects with this storage; null positions stay null.
        /// </summary>
        public virtual Bounds ToBounds()
        {
            var boundsRet = new Bounds();
            if (UpperLeftOrCenterPosition != null)
                boundsRet.UpperLeftOrCenterPosition = UpperLeftOrCenterPosition.ToPosition();
            if (LowerRightPosition != null)
                boundsRet.LowerRightPosition = LowerRightPosition.ToPosition();
            boundsRet.IsRealGPS = IsRealGPS;
            return boundsRet;
        }
    }
}
