namespace VideoOS.Platform.SDK.Export.Resources
{

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Platform.SDK.Export.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export failed with exception: .
        /// </summary>
        internal static string AVIExporterError_ExportAlreadyRunning
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_ExportAlreadyRunning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed creating camera configuration XML.
        /// </summary>
        internal static string AVIExporterError_FailedToCreateCameraConfigurationXML
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_FailedToCreateCameraConfigurationXML", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Filename not set.
        /// </summary>
        internal static string AVIExporterError_FilenameNotSet
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_FilenameNotSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No export sources set.
        /// </summary>
        internal static string AVIExporterError_NoExportSourcesSet
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_NoExportSourcesSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No sequence was provided.
        /// </summary>
        internal static string AVIExporterError_NoSequencesProvided
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_NoSequencesProvided", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User not authorized to export.
        /// </summary>
        internal static string AVIExporterError_NotAuthorized
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_NotAuthorized", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No video in selected time period.
        /// </summary>
        internal static string AVIExporterError_NoVideoInSelectedTimePeriod
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_NoVideoInSelectedTimePeriod", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No video in selected time period for camera {0}.
        /// </summary>
        internal static string AVIExporterError_NoVideoInSelectedTimePeriodForCamera
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_NoVideoInSelectedTimePeriodForCamera", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overlay image position does not point to a valid image file.
        /// </summary>
        internal static string AVIExporterError_OverlayImageInvalidPosition
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_OverlayImageInvalidPosition", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overlay image position is not set.
        /// </summary>
        internal static string AVIExporterError_OverlayImageNotSet
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_OverlayImageNotSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recorder offline.
        /// </summary>
        internal static string AVIExporterError_RecorderOffline
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_RecorderOffline", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recorder offline for camera {0}.
        /// </summary>
        internal static string AVIExporterError_RecorderOfflineForCamera
        {
            get
            {
                return ResourceManager.GetString("AVIExporterError_RecorderOfflineForCamera", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Server communication error during bookmark export!.
        /// </summary>
        internal static string BookmarkExporterError_ServerCommunicationErrorDuringBookmarkExport
        {
            get
            {
                return ResourceManager.GetString("BookmarkExporterError_ServerCommunicationErrorDuringBookmarkExport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown error during bookmark export!.
        /// </summary>
        internal static string BookmarkExporterError_UnknownErrorDuringBookmarkExport
        {
            get
            {
                return ResourceManager.GetString("BookmarkExporterError_UnknownErrorDuringBookmarkExport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Write error during bookmark export!.
        /// </summary>
        internal static string BookmarkExporterError_WriteErrorDuringBookmarkExport
        {
            get
            {
                return ResourceManager.GetString("BookmarkExporterError_WriteErrorDuringBookmarkExport", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export failed.
        /// </summary>
        internal static string DBExporterError_ExportFailed
        {
            get
            {
                return ResourceManager.GetString("DBExporterError_ExportFailed", resourceCulture);
            }
        }
    }
}
