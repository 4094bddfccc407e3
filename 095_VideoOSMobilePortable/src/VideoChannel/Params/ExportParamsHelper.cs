using System;
using Newtonsoft.Json;
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class ExportParamsHelper
    {

        /// <summary>
        /// All exports
        /// </summary>
        public static readonly Guid AllExports = Guid.Empty;

        /// <summary>
        /// We use a 'weird' identifier to designate "All" users. -00000000-0000-0000-0000-000000000000- is not valid.
        /// </summary>
        public static readonly Guid AllExportsAllUsers = new Guid("{A3B9C5FB-FAAD-42C8-AB73-B79D6FFFDBC1}");

        /// <summary>
        /// Bit combinations for parameter validity check with ExportParams::CheckParams() and ExportParams::InitFromCommand()
        /// </summary>
        public enum ParamMask : uint
        {
            /// <summary>
            /// Nothing
            /// </summary>
            Nothing = 0,

            /// <summary>
            /// The camera id of the device to export for (StreamId).
            /// </summary>
            [Description("CameraId")]
            CameraId = 0x0001,

            /// <summary>
            /// The start time for the recordings to include (StartTime).
            /// </summary>
            [Description("StartTime")]
            StartTime = 0x0002,

            /// <summary>
            /// The start time for the recordings to include (EndTime).
            /// </summary>
            [Description("EndTime")]
            EndTime = 0x0004,

            /// <summary>
            /// The type of export to create (ExportType).
            /// </summary>
            [Description("Type")]
            ExportType = 0x0008,

            /// <summary>
            /// The exportId to delete (SessionId).
            /// </summary>
            [Description("ExportId")]
            ExportId = 0x0010,

            /// <summary>
            /// Name of the expected export codec (EncodingCodecName). Optional.
            /// </summary>
            [Description("CodecName")]
            CodecName = 0x0020,

            /// <summary>
            /// Name of the export (Name). Optional.
            /// </summary>
            [Description("Name")]
            ExportName = 0x0040,

            /// <summary>
            /// Whether to keep original images (KeepOriginals). Optional.
            /// </summary>
            [Description("KeepOriginals")]
            KeepOriginals = 0x0080,

            /// <summary>
            /// Whether to include audio (IncludeAudio).
            /// </summary>
            [Description("IncludeAudio")]
            IncludeAudio = 0x1000,

            /// <summary>
            /// Id of an existing investigation where the export is included. If set, a new investigation will not be created.
            /// </summary>
            [Description("InvestigationId")]
            InvestigationId = 0x0100,

            /// <summary>
            /// To be set when exporting from an existing investigation. Id of an existing export.
            /// </summary>
            [Description("ReExportFromId")]
            ReExportFromId = 0x0200,

            /// <summary>
            /// Specifies the sub exports that is supposed to be included in the main export when starting the export.
            /// </summary>
            [Description("SubExportIds")]
            SubExportIds = 0x0400,

            /// <summary>
            /// Optional. Used for protecting exports with passwords.
            /// </summary>
            [Description("Password")]
            Password = 0x0800,

            /// <summary>
            /// Starting an export
            /// </summary>
            StartMandatory = CameraId | StartTime | ExportType,

            /// <summary>
            /// Starting a picture export
            /// </summary>
            StartMandatoryPicture = CameraId | StartTime | ExportType,

            /// <summary>
            /// Starting an video export
            /// </summary>
            StartMandatoryVideo = CameraId | StartTime | EndTime | ExportType,

            /// <summary>
            /// Restart an export based on id
            /// </summary>
            ReStartMandatory = ExportId,

            /// <summary>
            /// Optional parameters
            /// </summary>
            StartPossible = StartMandatory | EndTime | ExportId | CodecName | ExportName | KeepOriginals | InvestigationId | ReExportFromId | Password,

            /// <summary>
            /// Starting an File Export
            /// </summary>
            StartFileExportMandatory = ExportId | ExportName | ExportType,

            /// <summary>
            /// Get/Delete an export
            /// </summary>
            GetDeleteMandatory = ExportId,

            /// <summary>
            /// Delete an export
            /// </summary>
            DeletePossible = GetDeleteMandatory,

            /// <summary>
            /// Creating downloadlink
            /// </summary>
            CreateDownloadLinkMandatory = ExportId | ExportType | InvestigationId,

            /// <summary>
            /// Creating an export in an investigation
            /// </summary>
            StartInvestigationExportMandatory = ExportType | InvestigationId,

            /// <summary>
            /// Creating an export in an investigation
            /// </summary>
            StartInvestigationExportPossible = StartInvestigationExportMandatory | ExportId | KeepOriginals | Password,

            /// <summary>
            /// Deleting an export in an investigation
            /// </summary>
            DeleteInvestigationExportMandatory = ExportType | InvestigationId,

            /// <summary>
            /// 0x1BFF covers every bit from 0x0001 to 0x0200 plus Password 0x0800 and IncludeAudio
            /// 0x1000; SubExportIds 0x0400 is not included.
            /// </summary>
            All = 0x1BFF
        }
    }
}
