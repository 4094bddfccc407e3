using System;
using VideoOS.Mobile.Log;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.VideoChannel
{
    public class ExportParamsHelper
    {
        /// <summary>
        /// The empty guid as an export id stands for all exports, and the fixed guid below for all
        /// exports of all users.
        /// </summary>
        public static readonly Guid AllExports = Guid.Empty;
        public static readonly Guid AllExportsAllUsers = new Guid("{A3B9C5FB-FAAD-42C8-AB73-B79D6FFFDBC1}");

        public enum ParamMask : uint
        { 
            Nothing = 0,

            /// <summary>
            /// The Description text is the parameter name used in the command, e.g. ExportType is
            /// sent as "Type".
            /// </summary>
            [System.ComponentModel.Description("CameraId")]
            CameraId        = 1 << 0,
            [System.ComponentModel.Description("StartTime")]
            StartTime       = 1 << 1,
            [System.ComponentModel.Description("EndTime")]
            EndTime         = 1 << 2,
            [System.ComponentModel.Description("Type")]
            ExportType      = 1 << 3,
            [System.ComponentModel.Description("ExportId")]
            ExportId        = 1 << 4,
            [System.ComponentModel.Description("CodecName")]
            CodecName       = 1 << 5,
            [System.ComponentModel.Description("Name")]
            ExportName      = 1 << 6,

            /// <summary>Mandatory parameter for Start request</summary>          
            StartMandatory  = CameraId | StartTime | ExportType,
            /// <summary>Mandatory parameter for Start request of picture</summary>          
            StartMandatoryPicture = CameraId | StartTime | ExportType,
            /// <summary>Mandatory parameter for Start request of video</summary>          
            StartMandatoryVideo = CameraId | StartTime | ExportType | EndTime,


            /// <summary>Mandatory parameter for ReStart request (triggers no others)</summary>          
            ReStartMandatory = ExportId,
            /// <summary>Allowed parameters Start request (triggers no others)</summary>          
            StartPossible = (CameraId | StartTime | EndTime | ExportType | ExportId | CodecName | ExportName),

            /// <summary>Mandatory parameter for getting an export</summary>          
            GetDeleteMandatory = ExportId,
            /// <summary>Possible parameter for getting an export</summary>          
            DeletePossible = ExportId,
            

            /// <summary>All parameters</summary>          
            All =      (CameraId | StartTime | EndTime | ExportType | ExportId | CodecName | ExportName),
        }
    }
}
