/*
 * Converts export entries to and from the generic SerializableItem shape used on the meta channel,
 * where every field is carried as a string property. GetItems sends each IExportEntry through
 * GetItem, which puts the export id and name in the item's own Id and Name, tags it as an Export
 * and flattens the rest into named properties. GetImplementer reverses this: it first rebuilds an
 * ExportParams from the parameter keys, then wraps it in an ExportEntryImplementer and fills the
 * entry-level keys. Each read is guarded by ContainsKey, so a key renamed on only one side is
 * skipped on read rather than reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Holds no state; every member is static and can be called in any order.
    /// </summary>
    public class SerializableExport
    {
        /// <summary>
        /// Get a list of SerializableItem from a given List of IExportEntry
        /// </summary>
        /// <param name="exports">
        /// List<IExportEntry>
        /// </param>
        /// <returns>
        /// List<SerializableItem>
        /// </returns>
        public static List<SerializableItem> GetItems(IEnumerable<IExportEntry> exports)
        {
            //Loop through all exports and convert each export to SerializableItem and create a new list
            return exports.Select(GetItem).ToList();
        }
        /// <summary>
        /// Get a SerializableItem with all properties from the given IExportEntry
        /// </summary>
        /// <returns>
        /// SerializableItem
        /// </returns>
        public static SerializableItem GetItem(IExportEntry exportEntry)
        {

            //Create a new SerializableItem from the given export
            var item = new SerializableItem
            {
                Id = exportEntry.Params.ExportId,
                Name = exportEntry.Params.ExportName
            };
            //Set the custom type of item
            item.SetItemType(SerializableItemTypes.Export);


            //Add all properties to the SerializableItem
            item.Properties.Add("StartTime", TimeConverter.ToMilisecString(exportEntry.Params.StartTime));
            item.Properties.Add("EndTime", TimeConverter.ToMilisecString(exportEntry.Params.EndTime));
            // Queued and completed times use the same millisecond string form as the time range,
            // and GetImplementer reads all four back with TimeConverter.FromString.
            item.Properties.Add("QueuedTime", TimeConverter.ToMilisecString(exportEntry.QueuedOnUTC));
            item.Properties.Add("CompletedTime", TimeConverter.ToMilisecString(exportEntry.CompletedOnUTC));
            item.Properties.Add("FileName", exportEntry.FileName);
            item.Properties.Add("CameraId", exportEntry.Params.CameraId.ToString());
            item.Properties.Add("CameraName", exportEntry.CameraName);
            // Type is written as its enum description text and read back with
            // EnumsHelper.EnumConverter<ExportType>, so both sides must agree on that text.
            item.Properties.Add("Type", exportEntry.Params.Type.GetDescription());
            item.Properties.Add("CodecName", exportEntry.Params.CodecName);
            // State is read back with Convert.ToInt32, so the text written here must parse as a
            // 32-bit integer.
            item.Properties.Add("State", exportEntry.State.ToString());
            item.Properties.Add("User", exportEntry.Username);
            item.Properties.Add("FullUserName", exportEntry.FullUserName);
            // InitType follows the same description-text round trip as Type, through
            // EnumConverter<ExportInitType>.
            item.Properties.Add("InitType", exportEntry.ExportInitType.GetDescription());
            // Size is read back with Convert.ToInt64.
            item.Properties.Add("Size", exportEntry.SizeBytes.ToString());
            item.Properties.Add("Link", exportEntry.ExportLink);
            item.Properties.Add("ThumbLink", exportEntry.ThumbnailLink);
            // Read back by a case-insensitive comparison with true.ToString(): "True" or "true"
            // gives true, while "1" or any other text gives false.
            item.Properties.Add("KeepOriginals", exportEntry.Params.KeepOriginals.ToString());
            // Unlike KeepOriginals, this is read back through ParamsHelper.BoolConvertion, so the
            // two flags may accept different texts.
            item.Properties.Add("IncludeAudio", exportEntry.Params.IncludeAudio.ToString());
            item.Properties.Add("InvestigationId", exportEntry.Params.InvestigationId.ToString());
            item.Properties.Add("ReExportFromId", exportEntry.Params.ReExportFromId.ToString());
            // Read back with Guid.Parse, while the other ids use the Guid constructor; both throw
            // FormatException on text that is not a guid.
            item.Properties.Add("ServerId", exportEntry.ProcessingServerId.ToString());

            //Return the export
            return item;
        }

        /// <summary>
        /// Get an export Implementer from a given SerializableItem
        /// </summary>
        /// <param name="item">
        /// SerializableItem
        /// </param>
        /// <returns>
        /// ExportEntryImplementer
        /// </returns>
        public static ExportEntryImplementer GetImplementer(SerializableItem item)
        {
            //Initialize export new as a Null
            ExportEntryImplementer export = null;

            //If item type is not export reop the operation
            //Else create new export and set data to it.
            if (item != null && SerializableItemTypes.Export == item.GetItemType())
            {

                //Make temp properties
                var properties = item.Properties;

                //Get all properties and set the right values to the export

                var exportParams = new ExportParams();
                // Id and Name are taken from the item itself rather than from properties,
                // mirroring how GetItem stored them.
                exportParams.ExportId = item.Id;
                exportParams.ExportName = item.Name;
                //ExportStart
                if (properties.ContainsKey("StartTime"))
                {
                    // A missing key leaves the ExportParams default in place rather than failing.
                    exportParams.StartTime = TimeConverter.FromString(properties["StartTime"]);
                }
                //ExportEnd
                if (properties.ContainsKey("EndTime"))
                {
                    exportParams.EndTime = TimeConverter.FromString(properties["EndTime"]);
                }
                //CameraId
                if (properties.ContainsKey("CameraId"))
                {
                    // The Guid constructor throws on malformed text, and nothing here catches it,
                    // so one bad property aborts the whole conversion.
                    exportParams.CameraId = new Guid(properties["CameraId"]);
                }
                //Type
                if (properties.ContainsKey("Type"))
                {
                    // Expects the description text written by GetItem, not the enum member name.
                    exportParams.Type = EnumsHelper.EnumConverter<ExportType>(properties["Type"]);
                }
                //Codec
                if (properties.ContainsKey("CodecName"))
                {
                    exportParams.CodecName = properties["CodecName"];
                }
                //KeepOriginals
                if (properties.ContainsKey("KeepOriginals"))
                {
                    // Example: a stored "TRUE" compares equal to "True" ignoring case, so
                    // KeepOriginals becomes true; "yes" becomes false.
                    exportParams.KeepOriginals = string.Compare(properties["KeepOriginals"],true.ToString(),StringComparison.OrdinalIgnoreCase)==0;
                }
                //InvestigationId
                if (properties.ContainsKey("InvestigationId"))
                {
                    // Same Guid parsing rule as CameraId; an absent key keeps the default id.
                    exportParams.InvestigationId = new Guid(properties["InvestigationId"]);
                }
                //ReExportFromId
                if (properties.ContainsKey("ReExportFromId"))
                {
                    exportParams.ReExportFromId = new Guid(properties["ReExportFromId"]);
                }
                //IncludeAudio
                if (properties.ContainsKey("IncludeAudio"))
                {
                    // Parsing is left to ParamsHelper.BoolConvertion.
                    exportParams.IncludeAudio = ParamsHelper.BoolConvertion(properties["IncludeAudio"]);
                }

                //Create export
                export = new ExportEntryImplementer();
                // Params is attached before the entry-level fields are set, so the entry never
                // exists here without its parameters.
                export.Params = exportParams;

                //QueuedTime
                if (properties.ContainsKey("QueuedTime"))
                {
                    // Entry-level fields below are read independently of the parameters above.
                    export.QueuedOnUTC = TimeConverter.FromString(properties["QueuedTime"]);
                }
                //CompletedTime
                if (properties.ContainsKey("CompletedTime"))
                {
                    export.CompletedOnUTC = TimeConverter.FromString(properties["CompletedTime"]);
                }
                //FileName
                if (properties.ContainsKey("FileName"))
                {
                    export.FileName = properties["FileName"];
                }
                //CameraName
                if (properties.ContainsKey("CameraName"))
                {
                    export.CameraName = properties["CameraName"];
                }
                //State
                if (properties.ContainsKey("State"))
                {
                    // Throws if the stored text is not a valid 32-bit integer.
                    export.State = Convert.ToInt32(properties["State"]);
                }
                //Size
                if (properties.ContainsKey("Size"))
                {
                    // Example: "1048576" becomes 1048576 bytes.
                    export.SizeBytes = Convert.ToInt64(properties["Size"]);
                }
                //User
                if (properties.ContainsKey("User"))
                {
                    export.Username = properties["User"];
                }
                //FullUserName
                if (properties.ContainsKey("FullUserName"))
                {
                    export.FullUserName = properties["FullUserName"];
                }
                //InitType
                if (properties.ContainsKey("InitType"))
                {
                    // Same description-text rule as Type above.
                    export.ExportInitType = EnumsHelper.EnumConverter<ExportInitType>(properties["InitType"]);
                }
                //Link
                if (properties.ContainsKey("Link"))
                {
                    export.ExportLink = properties["Link"];
                }
                //ThumbLink
                if (properties.ContainsKey("ThumbLink"))
                {
                    export.ThumbnailLink = properties["ThumbLink"];
                }
                //ServerId
                if (properties.ContainsKey("ServerId"))
                {
                    // Guid.Parse throws FormatException on malformed text; with no catch here, the
                    // caller receives the exception instead of a null result.
                    export.ProcessingServerId = Guid.Parse(properties["ServerId"]);
                }
            }

            //Return export
            return export;
        }
    }
}
