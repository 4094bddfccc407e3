/*
 * Gathers the export-related configuration into one group named "ExportSettings": an AVI export
 * section, a shared-location switch, a ten-minute refresh timeout and an export base path. The
 * constructor builds each section with its defaults. It also places the same instances in Items,
 * so code that walks Items to load or save sections changes the objects read through the typed
 * properties.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Configuration.Group;
using VideoOS.Mobile.Configuration.Section;

namespace VideoOS.Mobile.Server.Service.Configuration.Group
{
    public class ExportSettingsConfigGroup : IConfigGroup
    {
        public ExportSettingsConfigGroup()
        {
            AviExport = new Service.Configuration.Section.AviExportSection();
            SharedLocation = new Service.Configuration.Section.SharedLocationSection();
            // The default is ten minutes, and "RefreshTimeout" is the name handed to the timeout
            // section.
            RefreshTimeout = new TimeoutConfig(TimeSpan.FromMinutes(10), "RefreshTimeout");
            Location = new Service.Configuration.Section.LocationSection();

            // The order here is the order in which a consumer of Items meets the sections.
            Items = new List<IConfigSection>()
            {
                AviExport,
                SharedLocation,
                RefreshTimeout,
                Location
            };
        }

        public Service.Configuration.Section.AviExportSection AviExport { get; private set; }
        public Service.Configuration.Section.SharedLocationSection SharedLocation { get; private set; }
        public TimeoutConfig RefreshTimeout { get; private set; }
        public Service.Configuration.Section.LocationSection Location { get; private set; }

        /// <inheritdoc />
        public List<IConfigSection> Items { get; private set; }

        /// <inheritdoc />
        public string GroupName
        {
            get
            {
                return "ExportSettings";
            }
        }
    }
}
