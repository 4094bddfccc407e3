/*
 * Wraps server-supplied camera security and PTZ data in read-only views whose properties pass
 * through to the wrapped info objects. CameraSecurity exposes export, smart-search and PTZ rights
 * and hands out a fresh PtzSecurity on each read. Ptz is built either from an IPtzInfo or by
 * parsing a camera XML element into a new PtzInfo; the XML path fills the support flags and a
 * CapabilityInfo per usable pan, tilt or zoom axis. Those capabilities are turned into Capability
 * wrappers only on the first read of CapabilityList, under a lock.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using VideoOS.Common.Proxy.Server.WCF.Net;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK
{
    using Config;

    /// <summary>Security on a Camera</summary>
    internal class CameraSecurity : DeviceSecurity<ICameraSecurityInfo, global::VideoOS.Common.Proxy.Server.WCF.Net.CameraSecurityInfo>
    {
        internal CameraSecurity(ICameraSecurityInfo cameraSecurityInfo) : base(cameraSecurityInfo)
        {
            // The field initializer already sets this to true, so Events reports true whether or
            // not this line runs.
            _events = true;
        }

        #region public properties

        /// <summary>
        /// True if user has export AVI security on a camera device,
        /// false otherwise
        /// </summary>
        public bool ExportAvi
        {
            get { return _deviceSecurityInfo.ExportAvi; }
        }

        /// <summary>
        /// property to check if user has export jpeg security on a
        /// camera device
        /// </summary>
        public bool ExportJpeg
        {
            get { return _deviceSecurityInfo.ExportJpeg; }
        }

        /// <summary>
        /// Indicates if user has camera ptz security
        /// use {link PTZSecurity} class to find out the actual ptz commands
        /// user has allowed to perform on the said camera
        /// </summary>
        public PtzSecurity PtzSecurity
        {
            // Builds a new wrapper on every read, so two reads give different objects over the
            // same IPtzSecurityInfo.
            get { return new PtzSecurity(_deviceSecurityInfo.PtzSecurity); }
        }

        public bool SmartSearch
        {
            get { return _deviceSecurityInfo.SmartSearch; }
        }

        #endregion

        internal bool Events
        {
            get { return _events; }
        }

        /// <summary>
        /// Nothing in this class assigns _outputs after its initializer, so this reads true.
        /// </summary>
        internal bool Outputs
        {
            get { return _outputs; }
        }

        #region fields

        
        private bool _events = true;
        private bool _outputs = true;

        #endregion
    }

    /// <summary>
    /// Read-only view of the two PTZ rights; the wrapped info is fixed at construction.
    /// </summary>
    internal sealed class PtzSecurity
    {
        #region fields
        private readonly IPtzSecurityInfo _ptzSecurityInfo;
        #endregion

        #region constructors
        internal PtzSecurity(IPtzSecurityInfo ptzSecurityInfo)
        {
            _ptzSecurityInfo = ptzSecurityInfo;
        }
        #endregion

        #region public properties

        /// <summary>
        /// flag to indicate if user has the right manual control setting
        /// on the ptz camera
        /// </summary>
        public bool ManualControl
        {
            get { return _ptzSecurityInfo.ManualControl; }
        }

        /// <summary>
        /// flag to indicate if user has the preset control ptz setting
        /// on the ptz camera
        /// </summary>
        public bool PresetControl
        {
            get { return _ptzSecurityInfo.PresetControl; }
        }
        #endregion
    }


    /// <summary>
    /// Read-only view of one PTZ axis capability, as produced from XML by Ptz or supplied through
    /// IPtzInfo.
    /// </summary>
    internal sealed class Capability
    {
        #region fields

        private readonly ICapabilityInfo _capabilityInfo;

        #endregion

        #region constructors

        internal Capability(ICapabilityInfo capabilityInfo)
        {
            _capabilityInfo = capabilityInfo;
        }

        #endregion

        #region public properties

        public System.Guid CapabilityId
        {
            get { return _capabilityInfo.CapabilityId; }
        }

        public string Name
        {
            get { return _capabilityInfo.Name; }
        }

        public bool Absolute
        {
            get { return _capabilityInfo.Absolute; }
        }

        public bool Relative
        {
            // Absolute implies Relative here: a capability parsed from "absolute" has only
            // Absolute set, yet this reports true for both.
            get { return _capabilityInfo.Relative || _capabilityInfo.Absolute; }
        }

        public bool Start
        {
            get { return _capabilityInfo.Start; }
        }

        public bool Stop
        {
            get { return _capabilityInfo.Stop; }
        }

        public bool Speed
        {
            get { return _capabilityInfo.Speed; }
        }

        public bool Automatic
        {
            get { return _capabilityInfo.Automatic; }
        }

        #endregion
    }

    internal sealed class Ptz
    {
        #region fields
        /// <summary>
        /// Volatile so the unlocked first null check in CapabilityList sees a list only after it
        /// has been fully built and assigned.
        /// </summary>
        private volatile List<Capability> _capabilityList;
        IPtzInfo _ptzInfo = new PtzInfo();
        private bool _browsable;
        #endregion

        #region constructors
        /// <summary>
        /// Takes the given info as is; if it is null, CapabilityList yields an empty list.
        /// </summary>
        public Ptz(IPtzInfo ptzInfo)
        {
            _ptzInfo = ptzInfo;
        }
        
        /// <summary>
        /// Declared after the constructor, but field initializers run before either constructor
        /// body, so the lock object exists before CapabilityList can be read.
        /// </summary>
        private object _lockObject = new object();
        /// <summary>
        /// Clears all six flags first so each axis starts with no support, then sets only Absolute
        /// for "absolute" or only Relative for "relative". The switch compares exactly, so
        /// "Absolute" or any other text leaves every flag false; speedSupport does not affect the
        /// result.
        /// </summary>
        private static void ReadSupportTypes(
            CapabilityInfo capabilityInfo,
            string type,
            bool speedSupport)
        {
            capabilityInfo.Absolute = false;
            capabilityInfo.Relative = false;
            capabilityInfo.Start = false;
            capabilityInfo.Stop = false;
            capabilityInfo.Speed = false;
            capabilityInfo.Automatic = false;

            switch (type)
            {
                case "absolute":
                    capabilityInfo.Absolute = true;
                    break;

                case "relative":
                    capabilityInfo.Relative = true;
                    break;
            }
        }
        #endregion

        #region public properties

        public bool Browsable
        {
            get { return _browsable; }
        }

        public List<Capability> CapabilityList
        {
            get
            {
                // Double-checked locking: the outer check avoids taking the lock once built, and
                // the inner check stops two threads that both saw null from building the list
                // twice.
                if (_capabilityList == null)
                {
                    lock (_lockObject)
                    {
                        if (_capabilityList == null)
                        {
                            var capabilityList = new List<Capability>();

                            if (_ptzInfo != null &&
                                _ptzInfo.Capabilities != null)
                            {
                                foreach (ICapabilityInfo capabilityInfo in _ptzInfo.Capabilities)
                                {
                                    capabilityList.Add(new Capability(capabilityInfo));
                                }
                            }
                            // The list is filled completely in a local before this assignment, so
                            // other threads never see a partly built list.
                            _capabilityList = capabilityList;
                        }
                    }
                }
                return _capabilityList;
            }
        }

        public bool PtzEnabled
        {
            get { return _ptzInfo.PtzEnabled; }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Linear search by name, ignoring case; returns the first match or null. Names from the
        /// XML constructor are "pan", "tilt" and "zoom", so "Pan" finds the pan axis.
        /// </summary>
        public Capability GetCapability(string capabilityName)
        {
            foreach (Capability capability in CapabilityList)
            {
                if (capability.Name.Equals(capabilityName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return capability;
                }
            }
            return null;
        }

        public bool IsCenterOnPositionInViewSupported
        {
            get { return _ptzInfo.IsCenterOnPositionInViewSupported; }
        }

        public bool IsPtzCenterAndZoomToRectangleSupported
        {
            get { return _ptzInfo.IsPtzCenterAndZoomToRectangleSupported; }
        }

        public bool IsPtzHomeSupported
        {
            get { return _ptzInfo.IsPtzHomeSupported; }
        }
        public bool IsPtzDiagonalSupported
        {
            get { return _ptzInfo.IsPtzDiagonalSupported; }
        }

        /// <summary>
        /// Only the ptz and browsable child elements are read. For example, a ptz element holding
        /// pan "absolute" and zoom "none" gives one capability, pan, with Absolute set and Relative
        /// also reported true; PtzEnabled then becomes true.
        /// </summary>
        public Ptz(XmlElement cameraNode)
        {
            bool joystick = false;

            _ptzInfo = new PtzInfo();

            var capabilityInfoList = new List<CapabilityInfo>();

            if (cameraNode["ptz"] != null)
            {
                // The presence of a ptz element alone marks home as supported, whatever its
                // children hold.
                _ptzInfo.IsPtzHomeSupported = true;

                XmlElement ptzJoyStickElement = cameraNode["ptz"]["ptzjoystick"];
                if (ptzJoyStickElement != null)
                {
                    joystick = ptzJoyStickElement.InnerText.Equals(
                    "yes", StringComparison.InvariantCultureIgnoreCase);
                    // Diagonal support follows from the element existing, while the joystick flag
                    // needs its text to be "yes".
                    _ptzInfo.IsPtzDiagonalSupported = true;
                }

                XmlElement zoomToRectangleElement = cameraNode["ptz"]["ptzrectangle"];
                if (zoomToRectangleElement != null)
                {
                    _ptzInfo.IsPtzCenterAndZoomToRectangleSupported = zoomToRectangleElement.InnerText.Equals(
                        "yes", StringComparison.InvariantCultureIgnoreCase);
                }
                XmlElement gotoCenterElement = cameraNode["ptz"]["ptzcenter"];
                if (gotoCenterElement != null)
                {
                    _ptzInfo.IsCenterOnPositionInViewSupported = gotoCenterElement.InnerText.Equals(
                        "yes", StringComparison.InvariantCultureIgnoreCase);
                }
                // editpreset = boolean value indicating if a preset can be edited/saved. Not needed in MobileClient
                XmlElement ptzPanElement = cameraNode["ptz"]["pan"];
                // Skips the axis when the element is missing or its text is "none" or "ipix"; any
                // other text still adds a capability, though only "absolute" or "relative" set a
                // flag on it.
                if ((ptzPanElement != null) &&
                    (ptzPanElement.InnerText.Equals("none", StringComparison.InvariantCultureIgnoreCase) == false) &&
                    (ptzPanElement.InnerText.Equals("ipix", StringComparison.InvariantCultureIgnoreCase) == false))
                {
                    var capabilityInfo = new CapabilityInfo();
                    capabilityInfo.Name = "pan";

                    ReadSupportTypes(capabilityInfo, ptzPanElement.InnerText, joystick);

                    capabilityInfoList.Add(capabilityInfo);
                }

                XmlElement ptzTiltElement = cameraNode["ptz"]["tilt"];
                if ((ptzTiltElement != null) &&
                    (ptzTiltElement.InnerText.Equals("none", StringComparison.InvariantCultureIgnoreCase) == false) &&
                    (ptzTiltElement.InnerText.Equals("ipix", StringComparison.InvariantCultureIgnoreCase) == false))
                {
                    var capabilityInfo = new CapabilityInfo();
                    capabilityInfo.Name = "tilt";

                    ReadSupportTypes(capabilityInfo, ptzTiltElement.InnerText, joystick);

                    capabilityInfoList.Add(capabilityInfo);
                }

                XmlElement ptzZoomElement = cameraNode["ptz"]["zoom"];
                if ((ptzZoomElement != null) &&
                    (ptzZoomElement.InnerText.Equals("none", StringComparison.InvariantCultureIgnoreCase) == false) &&
                    (ptzZoomElement.InnerText.Equals("ipix", StringComparison.InvariantCultureIgnoreCase) == false))
                {
                    var capabilityInfo = new CapabilityInfo();
                    capabilityInfo.Name = "zoom";

                    ReadSupportTypes(capabilityInfo, ptzZoomElement.InnerText, joystick);

                    capabilityInfoList.Add(capabilityInfo);
                }
            }

            if (cameraNode["browsable"] != null)
            {
                XmlElement ptzStreamableElement = cameraNode["browsable"]["streamable"];
                if (ptzStreamableElement != null)
                {
                    // Browsable stays false unless browsable/streamable exists and reads "yes".
                    _browsable = ptzStreamableElement.InnerText.Equals("yes",
                        StringComparison.InvariantCultureIgnoreCase);
                }
            }

            // Home and diagonal support alone do not enable PTZ; it needs at least one axis,
            // zoom-to-rectangle or center-on-position.
            if (capabilityInfoList.Count > 0 || _ptzInfo.IsPtzCenterAndZoomToRectangleSupported ||
                _ptzInfo.IsCenterOnPositionInViewSupported)
            {
                _ptzInfo.PtzEnabled = true;
            }

            // Always assigns an array, empty when no axis qualified, so CapabilityList later wraps
            // zero or more items and never sees null from this constructor.
            _ptzInfo.Capabilities = capabilityInfoList.ToArray();
        }
        #endregion
    }
}
