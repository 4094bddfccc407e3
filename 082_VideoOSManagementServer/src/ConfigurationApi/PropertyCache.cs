using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Server.Shared.Extensions;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server;
using VideoOS.Management.Server.Diagnostics;
using VideoOS.Utilities.Validation;

using static VideoOS.Common.SharedComponent.VMOConstants;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal class PropertyCache : IDisposable
    {
        private bool disposedValue;

        private Dictionary<Guid, CustomProperty> _customProperties = new Dictionary<Guid, CustomProperty>();

        /// <summary>
        /// Fills all configurationItems recursive, with GetProperty Data, if relevant. This functionality checks
        /// what sort of configurationItems are inside, creates according caches and fills up the configurationItems.
        /// </summary>
        /// <param name="configurationItems">Array of configurationItems, that should be filled up</param>
        internal void FillConfigurationItemProperties(IGeminiRequestContext requestContext, ConfigurationItem[] configurationItems, List<string> itemTypes)
        {
            bool viewGroupFound = false;

            if (itemTypes.Contains("ViewGroup")) { viewGroupFound = true; }

            if (viewGroupFound)
            {
                var customPropertiesByName = CustomProperty.GetCustomPropertiesByNameNoSecurity(requestContext, CustomPropertyXmlDefinition);
                bool warning = false;
                foreach (var customProperty in customPropertiesByName)
                {
                    if (Guid.TryParse(customProperty.ObjectId, out var objectId))
                    {
                        // Indexer assignment, not Add, so when two custom properties share an
                        // ObjectId the later one silently wins instead of throwing.
                        _customProperties[objectId] = customProperty;
                    }
                    else
                    {
                        // Unparseable ObjectIds are collected into one warning after the loop, so
                        // a large batch logs a single line rather than one per entry.
                        warning = true;
                    }
                }

                if (warning)
                {
                    GeminiTrace.Warning(TraceType.General, "CustomProperty with empty ObjectId found. This should not happen.");
                }
            }

            // Runs even when no ViewGroup type was requested; the cache is then empty and no item
            // is changed.
            FillConfigurationItems(configurationItems);
        }

        /// <summary>
        /// Iterates recursively over all configuration items and fills any available custom property data into them.
        /// Uses previously cached custom property objects keyed by their GUID.
        /// </summary>
        private void FillConfigurationItems(ConfigurationItem[] configurationItems)
        {
            foreach (var configurationItem in configurationItems)
            {
                if (configurationItem.ItemType == "ViewGroup")
                {
                    FillCustomProperty(configurationItem);
                }

                // Children are only visited when the item reports them as filled, so items loaded
                // without children are left untouched.
                if (configurationItem.ChildrenFilled && configurationItem.Children != null && configurationItem.Children.Length > 0)
                {
                    FillConfigurationItems(configurationItem.Children);
                }
            }
        }

        /// <summary>
        /// Fills custom property data for a single configuration item if a matching cached custom property exists.
        /// Updates the ViewGroupDataXml property value accordingly.
        /// </summary>
        private void FillCustomProperty(VideoOS.ConfigurationAPI.ConfigurationItem item)
        {
            var id = ConfigurationItemPath.ExtractIdFromPath(item.Path);
            if (string.IsNullOrEmpty(id)) return;
            // The path id is only checked for being non-empty, so a value that is not a GUID makes
            // this constructor throw rather than skip the item.
            var guid = new Guid(id);
            if (_customProperties.TryGetValue(guid, out var customProperty))
            {
                // Only an existing ViewGroupDataXml property is overwritten; an item lacking it
                // gets none added.
                var viewGroupProperty = item.Properties.FirstOrDefault(p => p.Key == "ViewGroupDataXml");
                if (viewGroupProperty != null)
                {
                    viewGroupProperty.Value = customProperty.Value;
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the cache is cleared; the class holds no unmanaged resources, so
                    // nothing else needs releasing.
                    _customProperties.Clear();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
