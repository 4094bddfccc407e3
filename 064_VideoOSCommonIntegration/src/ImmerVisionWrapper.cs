using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using System.IO;
using System.Collections.ObjectModel;
using System.Xml.XPath;
using System.Globalization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A helper wrapper class to load ImmerVision lens profiles
    /// </summary>
    public class ImmerVisionWrapper
    {
        private ExternalPlugins _externalPlugins;
        /// <summary>
        /// The built-in lens list is read once per process and shared by all instances.
        /// </summary>
        private static readonly Lazy<IReadOnlyList<ImmerVisionLensDescription>> _lenses = new Lazy<IReadOnlyList<ImmerVisionLensDescription>>(() => ImmerVisionLenses.Lenses);
        private List<LensProfile> _lensProfiles = new List<LensProfile>();

        /// <summary>
        /// Used only when the instance was built without ExternalPlugins.
        /// </summary>
        private string _settings;
        private bool _profilesLoaded;
        /// <summary>
        /// The constant value for generic lens
        /// </summary>
        public const string GenericLensValue = "Generic";

        /// <summary>
        /// create an instance by providing the external plugins info
        /// </summary>
        /// <param name="externalPlugIns">external plugin info</param>
        public ImmerVisionWrapper(ExternalPlugins externalPlugIns)
        {
            _externalPlugins = externalPlugIns;
        }
        /// <summary>
        /// create an instance by providing the plugin data
        /// </summary>
        /// <param name="plugInData">plugin data</param>
        public ImmerVisionWrapper(string plugInData)
        {
            _settings = plugInData;
        }

        /// <summary>
        /// Loads and gets the lens profile
        /// </summary>
        /// <returns>lens profiles</returns>
        public ReadOnlyCollection<LensProfile> LoadLensProfiles()
        {
            // Returned empty on every early exit. Those exits leave _profilesLoaded false, so
            // TryGetLensProfile retries the load on each call.
            var readOnlyCollection = new ReadOnlyCollection<LensProfile>(new List<LensProfile>());
            // Cleared before parsing, so an early return leaves no profiles from an earlier load,
            // not even the merged built-in ones.
            _lensProfiles.Clear();

            var data = string.Empty;
            if (_externalPlugins != null)
            {
                if (!_externalPlugins.Contains(GlobalIDs.ImmerVisionPlugInGuid))
                {
                    return readOnlyCollection;
                }
                data = _externalPlugins[GlobalIDs.ImmerVisionPlugInGuid].Data;
            } else
            {
                data = _settings;
            }
            
            if (string.IsNullOrEmpty(data))
            {
                return readOnlyCollection;
            }
            using (var sr = new StringReader(data))
            {
                var xDocument = new XPathDocument(sr);
                // The root element must be exactly "pluginconfiguration", with no namespace.
                var configurationNavigator = xDocument.CreateNavigator().SelectSingleNode("pluginconfiguration");
                if (configurationNavigator == null)
                {
                    return readOnlyCollection;
                }
                var definitionElements = configurationNavigator.SelectChildren("definition", string.Empty);
                if (definitionElements == null)
                {
                    return readOnlyCollection;
                }
                // iterate all definition element
                foreach (var eachElement in definitionElements)
                {
                    var registerdLensNumberElement = ((XPathNavigator)eachElement).SelectSingleNode("rpl");
                    // Definitions without an rpl element are skipped. Name and angle are optional.
                    if (registerdLensNumberElement != null)
                    {
                        var name= string.Empty;
                        var nameElement = ((XPathNavigator)eachElement).SelectSingleNode("name");
                        if (nameElement != null)
                        {
                            name = nameElement.Value;
                        }

                        // A missing fovangle stays -1, but a present and unparsable one becomes
                        // 180. TryParse uses the invariant culture.
                        var fovAngle = -1d;
                        var fovElement = ((XPathNavigator)eachElement).SelectSingleNode("fovangle");
                        if (fovElement != null)
                        {
                            if (!double.TryParse(fovElement.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out fovAngle))
                            {
                                fovAngle = 180;
                            }
                        }
                        _lensProfiles.Add(new LensProfile(registerdLensNumberElement.Value, name, fovAngle));
                    }
                }
            }

            // The parsed definitions are merged with the built-in lens list. The merge rules live
            // in MergeProfiles.
            var mergedProfiles = ImmerVisionLenses.MergeProfiles(_lenses.Value, _lensProfiles);
            _lensProfiles.Clear();
            foreach (var lensProfile in mergedProfiles)
                _lensProfiles.Add(lensProfile);
            _profilesLoaded = true;
            return new ReadOnlyCollection<LensProfile>(_lensProfiles);
        }
        /// <summary>
        /// Try to get the lens profile with registered panomorph lens
        /// </summary>
        /// <param name="registeredPanomorphLens">registered panomorpg lens number</param>
        /// <param name="lensProfile">lens profile</param>
        /// <returns>returns true if found with the specific registered panomorph, false if not</returns>
        public bool TryGetLensProfile(string registeredPanomorphLens, out LensProfile lensProfile)
        {
            if (!_profilesLoaded)
            {
                LoadLensProfiles();
            }
            // The match uses exact, case-sensitive string equality on the registered lens number.
            // A null argument finds nothing.
            lensProfile = _lensProfiles.Find((l) => { return l.RegisteredPanomorphLensNumber.Equals(registeredPanomorphLens); });
            if (lensProfile != null)
            {
                return true;
            }
            return false;
        }
    }
}
