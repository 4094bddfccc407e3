using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// DataBase is value 0 and is therefore the default export type. The Description text matches
    /// each member name.
    /// </summary>
    public enum ExportVideoTypes
    {
        /// <summary>
        /// Name: DataBase
        /// Description: Export whole database
        /// </summary>
        [Description("DataBase")]
        DataBase,

        /// <summary>
        /// Name: AviFile
        /// Description: Export a .avi file
        /// </summary>
        [Description("AviFile")]
        AviFile,

        /// <summary>
        /// Name: MkvFile
        /// Description: Export a .mkv file
        /// </summary>
        [Description("MkvFile")]
        MkvFile,
        [Description("Jpeg")]
        Jpeg
    }
}
