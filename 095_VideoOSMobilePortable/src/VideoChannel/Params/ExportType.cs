/*
 * Export formats numbered 0 to 9, each with a Description; Jpeg and Png carry the Obsolete
 * attribute, so any use of them is flagged.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params {    
    public enum ExportType {
        [Description("Unknown")] 
		Unknown = 0,
		[Description("Avi")]
		Avi = 1,
		[Description("OriginDb")]
		OriginDb = 2,
		[Description("Db")]
		Db = 3,
		[Description("Mkv")]
		Mkv = 4,
        [Description("Jpeg")]
        [System.Obsolete]
		Jpeg = 5,
        [Description("Png")]
        [System.Obsolete]
		Png = 6,
		[Description("Binary")]
		Binary = 7,
        [Description("Aggregated")]
        Aggregated = 8,
        [Description("VideoAndMetadataSigned")]
        VideoAndMetadataSigned = 9
    }
}
