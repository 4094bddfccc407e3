/*
 * Presents settings of a client profile child item whose keys begin with Panes or Functions, as
 * typed properties over the inherited Wrapper that keeps each setting as a string under a fixed
 * key. Most settings come as a triple: a read-only ...Values property returning the wrapper's
 * choices for the key, a string property for the raw text, and a ...Locked bool stored as "True"
 * or "False". PanesLiveTab is the one setting here with a choice list and a value but no lock
 * flag. Every setter stores through the wrapper before it sets Wrapper.IsDirty.
 */
#define CODE_ANALYSIS

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// This class exposes Live properties for the Client Profiles Item(LiveChildItem) from the Configuration API of the Management Server.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ClientProfileLiveChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Used when the child's configuration item is already at hand: the base class receives
        /// that item and the parent's wrapper, rather than a path or an FQID. The two public
        /// constructors below are the routes for callers outside the assembly.
        /// </summary>
        internal ClientProfileLiveChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem clientProfileLiveChildItem, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base(serverId, clientProfileLiveChildItem, parentWrapper)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileLiveChildItem"/> class.
        /// </summary>
        /// <param name="serverId">ServerId of a Management Server where Client Profile(Client Profile Item) resides</param>
        /// <param name="path">Path of Client Profiles Child Item</param>
        public ClientProfileLiveChildItem(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileLiveChildItem"/> class.
        /// </summary>
        /// <param name="fqid">FQID of the Client Profile with ClientProfileLiveChild Item FQID Kind</param>
        public ClientProfileLiveChildItem(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Read-only; each access asks the wrapper again for the choices of the PanesLiveTab key,
        /// with no caching in this class.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> PanesLiveTabValues
        {
            get { return Wrapper.GetEnumValues("PanesLiveTab"); }
        } 

        /// <summary>
        /// SuppressMessage is kept in the assembly only because CODE_ANALYSIS is defined at the top
        /// of the file, and it does not change run-time behaviour. PanesLiveTab has no ...Locked
        /// companion in this class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PanesLiveTab
        {
            // Returns the raw stored text, not a key or value looked up in PanesLiveTabValues.
            get { return Wrapper.GetPropertyValue("PanesLiveTab"); }
            set { 
                // Any text is stored as given. The dirty flag follows the store and is set even
                // when nothing changed.
                Wrapper.SetPropertyValue("PanesLiveTab", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for PanesLiveViews, fetched from the wrapper on each access.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> PanesLiveViewsValues
        {
            get { return Wrapper.GetEnumValues("PanesLiveViews"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PanesLiveViews
        {
            get { return Wrapper.GetPropertyValue("PanesLiveViews"); }
            // The text goes to the wrapper unchanged, so use an entry from PanesLiveViewsValues.
            set { 
                Wrapper.SetPropertyValue("PanesLiveViews", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PanesLiveViewsLocked
        {
            get { 
                // The stored text is parsed with bool.TryParse, which accepts "True" or "False" in
                // any case and with surrounding spaces. "false" gives false, "TRUE" gives true,
                // and null, "" or "0" fail the parse and also give false. A missing value and an
                // explicit "False" therefore look the same to a caller.
                string stringValue = Wrapper.GetPropertyValue("PanesLiveViewsLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                // bool.ToString() writes "True" or "False", the exact forms the getter parses, so
                // a set followed by a get returns the same bool.
                Wrapper.SetPropertyValue("PanesLiveViewsLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for PanesLiveSystemOverview, read fresh from the wrapper each
        /// time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> PanesLiveSystemOverviewValues
        {
            get { return Wrapper.GetEnumValues("PanesLiveSystemOverview"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PanesLiveSystemOverview
        {
            get { return Wrapper.GetPropertyValue("PanesLiveSystemOverview"); }
            set { 
                // The raw text is stored, then the wrapper is flagged dirty; the order is the same
                // for every setter in this class.
                Wrapper.SetPropertyValue("PanesLiveSystemOverview", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PanesLiveSystemOverviewLocked
        {
            get { 
                // Same parse as the other lock flags: anything but a bool literal reads as false.
                string stringValue = Wrapper.GetPropertyValue("PanesLiveSystemOverviewLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("PanesLiveSystemOverviewLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for PanesLiveAudio; this property has no setter.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> PanesLiveAudioValues
        {
            get { return Wrapper.GetEnumValues("PanesLiveAudio"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PanesLiveAudio
        {
            get { return Wrapper.GetPropertyValue("PanesLiveAudio"); }
            set { 
                // The value is stored unchanged, and the dirty flag goes up afterwards.
                Wrapper.SetPropertyValue("PanesLiveAudio", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PanesLiveAudioLocked
        {
            get { 
                // "True" gives true. Any unparsable text, including null, gives false through the
                // fallback return.
                string stringValue = Wrapper.GetPropertyValue("PanesLiveAudioLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("PanesLiveAudioLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for PanesLiveOutputs, fetched on each access.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> PanesLiveOutputsValues
        {
            get { return Wrapper.GetEnumValues("PanesLiveOutputs"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PanesLiveOutputs
        {
            get { return Wrapper.GetPropertyValue("PanesLiveOutputs"); }
            set { 
                // Text outside PanesLiveOutputsValues is still passed to the wrapper as is.
                Wrapper.SetPropertyValue("PanesLiveOutputs", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PanesLiveOutputsLocked
        {
            get { 
                // Parses the stored lock text; if the parse fails, the result is false.
                string stringValue = Wrapper.GetPropertyValue("PanesLiveOutputsLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("PanesLiveOutputsLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for PanesLiveEvents, read from the wrapper every time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> PanesLiveEventsValues
        {
            get { return Wrapper.GetEnumValues("PanesLiveEvents"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PanesLiveEvents
        {
            get { return Wrapper.GetPropertyValue("PanesLiveEvents"); }
            set { 
                // The wrapper gets the value before IsDirty is set.
                Wrapper.SetPropertyValue("PanesLiveEvents", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PanesLiveEventsLocked
        {
            get { 
                // A stored " True " parses to true because TryParse trims white space; "yes" gives
                // false.
                string stringValue = Wrapper.GetPropertyValue("PanesLiveEventsLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("PanesLiveEventsLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for FunctionsLiveBookmarkMode, from the wrapper on each access.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> FunctionsLiveBookmarkModeValues
        {
            get { return Wrapper.GetEnumValues("FunctionsLiveBookmarkMode"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string FunctionsLiveBookmarkMode
        {
            // Returns the stored text as is, with no mapping through
            // FunctionsLiveBookmarkModeValues.
            get { return Wrapper.GetPropertyValue("FunctionsLiveBookmarkMode"); }
            set { 
                Wrapper.SetPropertyValue("FunctionsLiveBookmarkMode", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool FunctionsLiveBookmarkModeLocked
        {
            get { 
                // Unparsable lock text reads as false, like every other lock flag here.
                string stringValue = Wrapper.GetPropertyValue("FunctionsLiveBookmarkModeLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("FunctionsLiveBookmarkModeLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for FunctionsLivePrintAvailability, fetched fresh each time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> FunctionsLivePrintAvailabilityValues
        {
            get { return Wrapper.GetEnumValues("FunctionsLivePrintAvailability"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string FunctionsLivePrintAvailability
        {
            get { return Wrapper.GetPropertyValue("FunctionsLivePrintAvailability"); }
            set { 
                // The text is stored unchanged, then the dirty flag is raised.
                Wrapper.SetPropertyValue("FunctionsLivePrintAvailability", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool FunctionsLivePrintAvailabilityLocked
        {
            get { 
                // A stored "False" and a stored "" both give false here.
                string stringValue = Wrapper.GetPropertyValue("FunctionsLivePrintAvailabilityLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("FunctionsLivePrintAvailabilityLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for FunctionsLiveCameraPlayback, with no caching in this class.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> FunctionsLiveCameraPlaybackValues
        {
            get { return Wrapper.GetEnumValues("FunctionsLiveCameraPlayback"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string FunctionsLiveCameraPlayback
        {
            get { return Wrapper.GetPropertyValue("FunctionsLiveCameraPlayback"); }
            set { 
                // Any text is accepted and stored, then the wrapper is marked dirty.
                Wrapper.SetPropertyValue("FunctionsLiveCameraPlayback", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool FunctionsLiveCameraPlaybackLocked
        {
            get { 
                // Parses the lock text; a failed parse falls through to false.
                string stringValue = Wrapper.GetPropertyValue("FunctionsLiveCameraPlaybackLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("FunctionsLiveCameraPlaybackLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for FunctionsLiveOverlayButtons, read from the wrapper on each
        /// access.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> FunctionsLiveOverlayButtonsValues
        {
            get { return Wrapper.GetEnumValues("FunctionsLiveOverlayButtons"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string FunctionsLiveOverlayButtons
        {
            get { return Wrapper.GetPropertyValue("FunctionsLiveOverlayButtons"); }
            set { 
                // The value goes to the wrapper first; IsDirty is set afterwards, even for an
                // unchanged value.
                Wrapper.SetPropertyValue("FunctionsLiveOverlayButtons", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool FunctionsLiveOverlayButtonsLocked
        {
            get { 
                // Round trip: setting true stores "True", which this getter parses back to true.
                string stringValue = Wrapper.GetPropertyValue("FunctionsLiveOverlayButtonsLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("FunctionsLiveOverlayButtonsLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for FunctionsLiveBoundingBoxes, fetched fresh each time.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> FunctionsLiveBoundingBoxesValues
        {
            get { return Wrapper.GetEnumValues("FunctionsLiveBoundingBoxes"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string FunctionsLiveBoundingBoxes
        {
            get { return Wrapper.GetPropertyValue("FunctionsLiveBoundingBoxes"); }
            set { 
                // The text is stored as given, with no lookup in FunctionsLiveBoundingBoxesValues.
                Wrapper.SetPropertyValue("FunctionsLiveBoundingBoxes", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool FunctionsLiveBoundingBoxesLocked
        {
            get { 
                // Text that is not a bool literal gives false.
                string stringValue = Wrapper.GetPropertyValue("FunctionsLiveBoundingBoxesLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("FunctionsLiveBoundingBoxesLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Choices offered for PanesLiveDRARIVELPlugin.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> PanesLiveDRARIVELPluginValues
        {
            // There is no setter; each read goes to the wrapper for this key's choices.
            get { return Wrapper.GetEnumValues("PanesLiveDRARIVELPlugin"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PanesLiveDRARIVELPlugin
        {
            // Returns the raw text. Compare it against the keys or values of
            // PanesLiveDRARIVELPluginValues as needed.
            get { return Wrapper.GetPropertyValue("PanesLiveDRARIVELPlugin"); }
            set { 
                // The setter stores the text unchanged, then flags the wrapper dirty, in the same
                // order as the other setters.
                Wrapper.SetPropertyValue("PanesLiveDRARIVELPlugin", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool PanesLiveDRARIVELPluginLocked
        {
            get { 
                // The last lock flag parses like the rest: "True" or "False" in any case is read,
                // and anything else gives false.
                string stringValue = Wrapper.GetPropertyValue("PanesLiveDRARIVELPluginLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                // Writes "True" or "False" from bool.ToString(), so the getter above reads the
                // same bool back.
                Wrapper.SetPropertyValue("PanesLiveDRARIVELPluginLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
