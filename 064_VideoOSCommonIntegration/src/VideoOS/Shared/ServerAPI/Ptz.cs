using System;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Ptz - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class Ptz : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// May be null; the preset and capability lists guard against that, but the flag properties
        /// read it directly.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.PtzInfo _ptzInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Flag to indicate if PTZ is enabled
        /// This flag is only relevant for PTZ camera on an enconder where PTZ id controlled thru a COM port - not from a network card.
        /// VMS will interface to the PTZ functions the same way in both cases, but camera left should not show for the minor advanced PTZ camera type
        /// </summary>
        public bool PtzEnabled
        {
            get { return _ptzInfo.PtzEnabled; }
        }

        /// <summary>
        /// Filled on first use and then kept for the life of this Ptz object.
        /// </summary>
        private PresetCollection _presetList;
        private PresetCollection PresetList
        {
            get
            {
                // Built once; later changes to the info object's preset list are not picked up.
                if (_presetList == null)
                {
                    _presetList = new PresetCollection();
                    // A null info or preset list gives an empty collection instead of an error.
                    if (_ptzInfo != null && _ptzInfo.Presets != null)
                    {
                        foreach (VideoOS.WebService.Common.ServerCommandService.PresetInfo presetInfo in _ptzInfo.Presets)
                        {
                            // The collection is keyed by preset name, so two presets with the same
                            // name make this Add throw.
                            _presetList.Add(new Preset(this.ServerConfig, presetInfo));
                        }
                    }
                }
                return _presetList;
            }
        }

        /// <summary>
        /// List of presets
        /// Each camera can have many hardware defined presets (positions)
        /// </summary>
        public ReadOnlyCollection<Preset> Presets
        {
            // Wraps the cached collection without copying, so callers see a read-only view of the
            // one list.
            get { return new ReadOnlyCollection<Preset>(PresetList); }
        }

        /// <summary>
        /// Filled on first use and then kept for the life of this Ptz object.
        /// </summary>
        private CapabilityCollection _capabilityList;
        private CapabilityCollection CapabilityList
        {
            get
            {
                if (_capabilityList == null)
                {
                    _capabilityList = new CapabilityCollection();
                    // A null info or capability list gives an empty collection instead of an
                    // error.
                    if (_ptzInfo != null && _ptzInfo.Capabilities != null)
                    {
                        foreach (VideoOS.WebService.Common.ServerCommandService.CapabilityInfo capabilityInfo in _ptzInfo.Capabilities)
                        {
                            // Keyed by name with the default case-sensitive comparer; a repeated
                            // name keeps the first one seen, while names differing only in case both fit.
                            if (!_capabilityList.Contains(capabilityInfo.Name))
                                _capabilityList.Add(new Capability(this.ServerConfig, capabilityInfo));
                        }
                    }
                }
                return _capabilityList;
            }
        }

        /// <summary>
        /// Ptz Capabilities for the PTZ camera
        /// </summary>
        public ReadOnlyCollection<Capability> Capabilities
        {
            get { return new ReadOnlyCollection<Capability>(CapabilityList); }
        }

        /// <summary>
        /// Return a named Ptz capability object
        /// </summary>
        /// <param name="capabilityName">Capability name - ie. "center"</param>
        /// <returns>Capability object</returns>
        public Capability GetCapability(string capabilityName)
        {
            // A linear scan ignoring case, not a keyed lookup, so "Center" finds "center"; the
            // first match in list order wins.
            foreach (Capability capability in CapabilityList)
            {
                // A capability with a null Name would throw here.
                if (capability.Name.Equals(capabilityName, StringComparison.InvariantCultureIgnoreCase))
                    return capability;
            }
            // Null when no name matches, including when the info or its capability list was null.
            return null;
        }

        /// <summary>
        /// Returns true if CenterOnPositionInView is supported
        /// </summary>
        public bool IsCenterOnPositionInViewSupported
        {
            // Unlike the lists, these flags read _ptzInfo directly and throw if it is null.
            get { return _ptzInfo.IsCenterOnPositionInViewSupported; }
        }

        /// <summary>
        /// Returns true if PTZCenterAndZoomToRectangle is supported
        /// </summary>
        public bool IsPtzCenterAndZoomToRectangleSupported
        {
            get { return _ptzInfo.IsPtzCenterAndZoomToRectangleSupported; }
        }
        
        /// <summary>
        /// Returns true if PTZHome is supported
        /// </summary>
        public bool IsPtzHomeSupported
        {
            get { return _ptzInfo.IsPtzHomeSupported; }
        }

        /// <summary>
        /// Returns true if PTZDiagonal is supported
        /// </summary>
        public bool IsPtzDiagonalSupported
        {
            get { return _ptzInfo.IsPtzDiagonalSupported; }
        }

        #endregion

        #region Public constructors

        /// <summary>
        /// Public, unlike the other wrappers, so callers can build a Ptz themselves; a null info is
        /// accepted.
        /// </summary>
        public Ptz(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.PtzInfo ptzInfo)
            :base(serverConfiguration)
        {
            _ptzInfo = ptzInfo;
        }
        #endregion

        /// <summary>
        /// Keyed by preset name with the default case-sensitive string comparer.
        /// </summary>
        private class PresetCollection : KeyedCollection<string, Preset>
        {
            /// <summary>
            /// Returns key to object
            /// </summary>
            /// <param name="preset">Preset object</param>
            /// <returns>key</returns>
            protected override string GetKeyForItem(Preset preset)
            {
                // A null name throws on Add, since KeyedCollection rejects null keys.
                return preset.Name;
            }
        }

        /// <summary>
        /// Keyed by capability name with the default case-sensitive string comparer.
        /// </summary>
        private class CapabilityCollection : KeyedCollection<string, Capability>
        {
            /// <summary>
            /// Returns key to object
            /// </summary>
            /// <param name="capability">Capability object</param>
            /// <returns>key</returns>
            protected override string GetKeyForItem(Capability capability)
            {
                // A null name throws on Add, since KeyedCollection rejects null keys.
                return capability.Name;
            }
        }
    }
}
