/*
 * Describes one configured event type: its id, name and raw definition text, plus a display name
 * and global flag parsed from that definition. It also holds a SourceType mapped from the row's
 * generator type string. FromDataRow does the parsing and mapping, and None is a shared
 * placeholder for an unknown event.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;

namespace VideoOS.Recorder
{
    internal sealed class EventConfigurationInfo
    {
        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public string Definition { get; private set; }
        public bool OccursGlobally { get; private set; }
        public SourceType SourceType { get; private set; }

        public EventConfigurationInfo(Guid id, string name, string displayName, string definition, SourceType sourceType, bool occursGlobally)
        {
            this.Id = id;
            this.Name = name;
            this.DisplayName = displayName;
            this.Definition = definition;
            this.SourceType = sourceType;
            this.OccursGlobally = occursGlobally;
        }

        public static EventConfigurationInfo FromDataRow(ConfigurationDataSet.EventTypesRow row)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            // The definition is parsed once here to get DisplayName and OccursGlobally. The
            // unparsed Definition text is kept as well.
            DefinitionValues values = EventDefinition.GetDefinitionValues(row.Definition);
            return new EventConfigurationInfo(
                new Guid(row.IDEventType),
                row.Name,
                values.DisplayName,
                row.Definition,
                ConvertEventGeneratorTypeToSourceType(row.GeneratorType),
                values.OccursGlobally);
        }

        /// <summary>
        /// Maps generator type names to SourceType by exact, case-sensitive match, and several
        /// names can share one target. For example, "DriverHardware" and "Hardware" both give
        /// Hardware. Any unlisted or null name falls to the default and gives Unknown.
        /// </summary>
        private static SourceType ConvertEventGeneratorTypeToSourceType(string eventGeneratorType)
        {
            switch (eventGeneratorType)
            {
                case "Timer":
                case "System":
                case "SystemDashboard":
                    return SourceType.System;
                case "Server":
                    return SourceType.Server;
                case "External":
                case "DRARIVEL":
                    return SourceType.DRARIVEL;
                case "Recorder":
                    return SourceType.Recorder;
                case "Device":
                case "RecorderPlugin":
                case "DriverDevice":
                case "DRARIVELDevice":
                    return SourceType.Device;
                case "Hardware":
                case "DriverHardware":
                    return SourceType.Hardware;

                default:
                    return SourceType.Unknown;
            }
        }

        /// <summary>
        /// A placeholder with an empty id, empty name and definition, and Unknown source. Only its
        /// DisplayName comes from a resource string.
        /// </summary>
        public static EventConfigurationInfo None { get; } =
            new EventConfigurationInfo(
                Guid.Empty,
                string.Empty,
                Properties.Resources.EventNameUnknown,
                string.Empty,
                SourceType.Unknown,
                false);
    }
}
