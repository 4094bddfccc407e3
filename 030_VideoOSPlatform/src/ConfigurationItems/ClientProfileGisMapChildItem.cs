/*
 * Presents the map settings of a client profile child item as typed properties over the inherited
 * Wrapper, which keeps each setting as a string under a fixed key. Each string property reads and
 * writes its key directly. Each ...Locked property parses the stored text into a bool on read and
 * writes "True" or "False" on write, so a value set here reads back unchanged. Every setter stores
 * through the wrapper first and then sets Wrapper.IsDirty. The three ...Values properties have no
 * setter and return the choices the wrapper reports for their key; the other string settings have
 * no such list.
 */
#define CODE_ANALYSIS

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// This class exposes GisMap properties for the Client Profiles Item(GisMapChildItem) from the Configuration API of the Management Server.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ClientProfileGisMapChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Used when the child's configuration item has already been obtained: the base class gets
        /// that item together with the parent's wrapper, instead of a path or an FQID. Being
        /// internal, it is not part of the public way to build the item.
        /// </summary>
        internal ClientProfileGisMapChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem clientProfileGisMapChildItem, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base(serverId, clientProfileGisMapChildItem, parentWrapper)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileGisMapChildItem"/> class.
        /// </summary>
        /// <param name="serverId">ServerId of a Management Server where Client Profile(Client Profile Item) resides</param>
        /// <param name="path">Path of Client Profiles Child Item</param>
        public ClientProfileGisMapChildItem(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileGisMapChildItem"/> class.
        /// </summary>
        /// <param name="fqid">FQID of the Client Profile with ClientProfileGisMapchild Item FQID Kind</param>
        public ClientProfileGisMapChildItem(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Read-only; each access asks the wrapper again for the choices of the
        /// GisMapOpenStreetMapGeographicLayer key and returns what it gives. Nothing is cached in
        /// this class, so a caller that checks many values should keep the result.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GisMapOpenStreetMapGeographicLayerValues
        {
            get { return Wrapper.GetEnumValues("GisMapOpenStreetMapGeographicLayer"); }
        } 

        /// <summary>
        /// SuppressMessageAttribute is marked conditional on the CODE_ANALYSIS symbol, so it is
        /// kept in the assembly only because the file defines that symbol at its top. It has no
        /// effect at run time.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GisMapOpenStreetMapGeographicLayer
        {
            get { return Wrapper.GetPropertyValue("GisMapOpenStreetMapGeographicLayer"); }
            // Whatever text is given goes to the wrapper as is, so pick it from
            // GisMapOpenStreetMapGeographicLayerValues. The dirty flag is raised after the store,
            // and it is raised even when the new text equals the stored text.
            set { 
                Wrapper.SetPropertyValue("GisMapOpenStreetMapGeographicLayer", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GisMapOpenStreetMapGeographicLayerLocked
        {
            get { 
                // bool.TryParse accepts "True" or "False" in any letter case, with surrounding
                // white space allowed. For example, " TRUE " gives true, while null, "", "1" or
                // "yes" fail the parse and give false through the fallback return.
                string stringValue = Wrapper.GetPropertyValue("GisMapOpenStreetMapGeographicLayerLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                // bool.ToString() yields exactly "True" or "False", which the getter parses back,
                // so setting true and reading again returns true.
                Wrapper.SetPropertyValue("GisMapOpenStreetMapGeographicLayerLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GisMapOpenStreetMapAlternativeServer
        {
            // No list of choices is exposed for GisMapOpenStreetMapAlternativeServer, so the
            // getter returns the stored text and the setter stores any text before flagging the
            // wrapper dirty.
            get { return Wrapper.GetPropertyValue("GisMapOpenStreetMapAlternativeServer"); }
            set { 
                Wrapper.SetPropertyValue("GisMapOpenStreetMapAlternativeServer", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GisMapOpenStreetMapAlternativeServerLocked
        {
            get { 
                // This uses the same parse as the other lock flags: any text that is not a bool
                // literal reads as false.
                string stringValue = Wrapper.GetPropertyValue("GisMapOpenStreetMapAlternativeServerLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("GisMapOpenStreetMapAlternativeServerLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for GisMapCreateLayerLocation, fetched from the wrapper on every
        /// access.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GisMapCreateLayerLocationValues
        {
            get { return Wrapper.GetEnumValues("GisMapCreateLayerLocation"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GisMapCreateLayerLocation
        {
            get { return Wrapper.GetPropertyValue("GisMapCreateLayerLocation"); }
            set { 
                // The text is stored as given. The order matters: the value is in the wrapper
                // before the dirty flag goes up.
                Wrapper.SetPropertyValue("GisMapCreateLayerLocation", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GisMapCreateLayerLocationLocked
        {
            get { 
                string stringValue = Wrapper.GetPropertyValue("GisMapCreateLayerLocationLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("GisMapCreateLayerLocationLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// These are the choices for GisMapCacheCleanUp. The getter of GisMapCacheCleanUp returns
        /// the raw stored string and does not look it up in this dictionary.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GisMapCacheCleanUpValues
        {
            get { return Wrapper.GetEnumValues("GisMapCacheCleanUp"); }
        } 

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GisMapCacheCleanUp
        {
            get { return Wrapper.GetPropertyValue("GisMapCacheCleanUp"); }
            set { 
                Wrapper.SetPropertyValue("GisMapCacheCleanUp", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GisMapCacheCleanUpLocked
        {
            get { 
                // Unparsable or missing text gives false here, the same as an explicit "False".
                string stringValue = Wrapper.GetPropertyValue("GisMapCacheCleanUpLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("GisMapCacheCleanUpLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// This and the three string properties after it have no choice list. Each getter returns
        /// the stored text, and each setter stores any text, null included, as given.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GisMapBingMapKey
        {
            get { return Wrapper.GetPropertyValue("GisMapBingMapKey"); }
            set { 
                Wrapper.SetPropertyValue("GisMapBingMapKey", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GisMapBingMapKeyLocked
        {
            get { 
                // A value written by the setter below, "True" or "False", always parses. Other
                // text reaches false only through the fallback return.
                string stringValue = Wrapper.GetPropertyValue("GisMapBingMapKeyLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("GisMapBingMapKeyLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GisMapGoogleMapClientId
        {
            // The text passes through the wrapper unchanged in both directions.
            get { return Wrapper.GetPropertyValue("GisMapGoogleMapClientId"); }
            set { 
                Wrapper.SetPropertyValue("GisMapGoogleMapClientId", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GisMapGoogleMapClientIdLocked
        {
            get { 
                string stringValue = Wrapper.GetPropertyValue("GisMapGoogleMapClientIdLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("GisMapGoogleMapClientIdLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GisMapGoogleMapPrivateKey
        {
            get { return Wrapper.GetPropertyValue("GisMapGoogleMapPrivateKey"); }
            // The setter stores first, then marks the wrapper dirty, like every setter in this
            // class.
            set { 
                Wrapper.SetPropertyValue("GisMapGoogleMapPrivateKey", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GisMapGoogleMapPrivateKeyLocked
        {
            get { 
                string stringValue = Wrapper.GetPropertyValue("GisMapGoogleMapPrivateKeyLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("GisMapGoogleMapPrivateKeyLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GisMapGoogleMapSigningSecret
        {
            // The getter returns the stored text as is. This class holds no copy, so every read
            // goes to the wrapper.
            get { return Wrapper.GetPropertyValue("GisMapGoogleMapSigningSecret"); }
            set { 
                Wrapper.SetPropertyValue("GisMapGoogleMapSigningSecret", value);
                Wrapper.IsDirty = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GisMapGoogleMapSigningSecretLocked
        {
            get { 
                // The last lock flag follows the same round trip: set false, store "False", parse
                // it, and get false.
                string stringValue = Wrapper.GetPropertyValue("GisMapGoogleMapSigningSecretLocked");
                bool val = false;
                if (bool.TryParse(stringValue, out val))
                    return val;
                return false;
            }
            set { 
                Wrapper.SetPropertyValue("GisMapGoogleMapSigningSecretLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
