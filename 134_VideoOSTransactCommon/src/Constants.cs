using System;

namespace VideoOS.Transact.Common
{
    /// <summary>
    /// Common shared constants
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Max limit of characters for names, used for Transact Source and Transact Definition
        /// </summary>
        public const int NameMaxLength = 256;

        /// <summary>
        /// Main plugin GUID
        /// </summary>
        public static readonly Guid TransactPluginId = new Guid("71E86D1A-30EE-4D58-8AD6-2CF7245DDA9F");
        /// <summary>
        /// Workspace plugin GUID
        /// </summary>
        public static readonly Guid TransactWorkspacePluginId = new Guid("952F54A2-08EE-44F7-B010-86DCA20BA2B2");
        /// <summary>
        /// Workspace view item GUID
        /// </summary>
        public static readonly Guid TransactWorkspaceViewItemPluginId = new Guid("765532F4-A8D9-422F-ABF8-137351BD8330");
        /// <summary>
        /// Backgroud GUID
        /// </summary>
        public static readonly Guid TransactBackgroundPluginId = new Guid("1EE905D2-C3AD-43DC-8BC0-AAFFDC5D6E52");
        /// <summary>
        /// View item GUID
        /// </summary>
        public static readonly Guid TransactViewItemPluginId = new Guid("2CA799CC-175D-44F2-9B5C-9ADE524A8174");

        /// <summary>
        /// GUID for Transact EventGroup
        /// </summary>
        public static readonly Guid TransactEventGroupId = new Guid("69d5a520-576c-4040-9fcc-f4442aa21438");

        /// <summary>
        /// Transaction export folder file extension
        /// </summary>
        public static readonly string ExportFileExtension = ".xpt";

        /// <summary>
        /// Transaction summary folder file name
        /// </summary>
        public static readonly string ExportSummaryFile = "Summary";
    }
}
