using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.GisMapSharedData;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    /// <summary>
    /// Class defining map settings.
    /// </summary>
    public class MapSettings : IProperties
    {
        public MapSettings()
        {
            // Settings made with no contract start with an empty viewport, never null.
            Viewport = new Rectangle();
            // The property map and the definitions are registered on every construction, before
            // any copy or property access.
            CopyPropertyHelper.AddPropertyMap<MapSettings, MapSettingsData>();
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        public MapSettings(MapSettingsData mapSettings)
        {
            if (mapSettings == null)
                throw new ArgumentNullException("mapSettings");
            CopyPropertyHelper.AddPropertyMap<MapSettings, MapSettingsData>();
            // Matching properties are copied first. Viewport is then replaced by a new Rectangle
            // built from the contract viewport, so this instance does not keep the contract's
            // viewport object.
            CopyPropertyHelper.CopyMatchingProperties<MapSettingsData, MapSettings>(mapSettings, this, true);
            PropertyDataHelper.AddPropertyDefinitions(GetType());
            // If the contract viewport is null, Viewport holds whatever the copy step set and can
            // be null.
            if (mapSettings.Viewport != null)
                Viewport = new Rectangle(mapSettings.Viewport);
        }

        /// <summary>
        /// Gets and sets the initial viewport of the map.
        /// </summary>
        [VideoOS.EventServer.GisMap.BusinessObjects.Property]
        public Rectangle Viewport { get; set; }

        /// <summary>
        /// Gets and sets the maximum zoom value.
        /// </summary>
        [VideoOS.EventServer.GisMap.BusinessObjects.Property]
        public double ZoomMax { get; set; }

        /// <summary>
        /// Gets and sets the minimum zoom value.
        /// </summary>
        [VideoOS.EventServer.GisMap.BusinessObjects.Property]
        public double ZoomMin { get; set; }

        #region IProperties implementation

        public ReadOnlyCollection<PropertyName> PropertyNames
        {
            get { return PropertyDataHelper.PropertyNames(GetType()); }
        }

        /// <summary>
        /// Updates the properties on this instance against a dictionary.
        /// </summary>
        /// <param name="propertyData">The dictionary with property values.</param>
        /// <returns>True if update is successful.</returns>
        public bool UpdateProperties(IEnumerable<PropertyData> propertyData)
        {
            return PropertyDataHelper.UpdateProperties(this, propertyData);
        }

        public ReadOnlyCollection<PropertyData> Properties
        {
            get { return PropertyDataHelper.Properties(this); }
        }

        #endregion

        #region WCF

        /// <summary>
        /// Gets the WCF specific object.
        /// </summary>
        public MapSettingsData WcfObject
        {
            get
            {
                var mapSettings = new MapSettingsData();
                CopyPropertyHelper.CopyMatchingProperties<MapSettings, MapSettingsData>(this, mapSettings, true);
                // A null Viewport is sent as an empty rectangle, so the contract always carries a
                // viewport.
                mapSettings.Viewport = Viewport != null ? Viewport.WcfObject : new Rectangle().WcfObject;
                return mapSettings;
            }
        }

        #endregion
    }
}
