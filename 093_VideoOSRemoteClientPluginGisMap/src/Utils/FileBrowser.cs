/*
 * Lets the user pick an image, shapefile or CAD file through an open-file dialog and checks the
 * file before the caller uses it. Each Browse method shows the dialog and returns NoResult when
 * nothing is chosen. It then rejects files larger than the configured limit, and either decodes
 * the image or checks for a valid projection file beside the chosen file. The outcome is wrapped
 * in a small result object whose ValidationMessage tells success from failure, and GetErrorMessage
 * turns that value into display text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup;
using VideoOS.Shared;
using Constants = VideoOS.RemoteClient.GisMapData.Constants;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    /// <summary>
    /// On success, FileName and Image are set and the message is NoError; on failure, both are null
    /// and ValidationMessage gives the reason.
    /// </summary>
    internal class ImageBrowseResult
    {
        public ImageBrowseResult(string fileName, BitmapImage image)
        {
            FileName = fileName;
            Image = image;
            ValidationMessage = ValidationMessageType.NoError;
        }

        public ImageBrowseResult(ValidationMessageType validationMessage)
        {
            FileName = null;
            Image = null;
            ValidationMessage = validationMessage;
        }

        public string FileName { get; private set; }
        public BitmapImage Image { get; private set; }
        public ValidationMessageType ValidationMessage { get; private set; }

        /// <summary>
        /// Shared instance for a cancelled dialog: FileName is null yet ValidationMessage is
        /// NoError, which is what tells a cancel apart from a rejected file.
        /// </summary>
        private static ImageBrowseResult _noResult = new ImageBrowseResult((string)null, (BitmapImage)null);
        internal static ImageBrowseResult NoResult 
        {
            get 
            {
                return _noResult;
            } 
        }
    }

    /// <summary>
    /// Same shape as ImageBrowseResult, with HasProjectionInfo in place of the image; it is false
    /// in every failure result.
    /// </summary>
    internal class ShapeFileBrowseResult
    {
        public ShapeFileBrowseResult(string fileName, bool hasProjectionInfo)
        {
            FileName = fileName;
            HasProjectionInfo = hasProjectionInfo;
            ValidationMessage = ValidationMessageType.NoError;
        }

        public ShapeFileBrowseResult(ValidationMessageType validationMessage)
        {
            FileName = null;
            HasProjectionInfo = false;
            ValidationMessage = validationMessage;
        }

        public string FileName { get; private set; }
        public bool HasProjectionInfo { get; private set; }
        public ValidationMessageType ValidationMessage { get; private set; }

        private static ShapeFileBrowseResult _noResult = new ShapeFileBrowseResult((string)null, false);
        internal static ShapeFileBrowseResult NoResult 
        { 
            get
            {
                return _noResult;
            }
        } 
    }

    /// <summary>
    /// Same layout as ShapeFileBrowseResult, used for CAD files.
    /// </summary>
    internal class CadBrowseResult
    {
        public CadBrowseResult(string fileName, bool hasProjectionInfo)
        {
            FileName = fileName;
            HasProjectionInfo = hasProjectionInfo;
            ValidationMessage = ValidationMessageType.NoError;
        }

        public CadBrowseResult(ValidationMessageType validationMessage)
        {
            FileName = null;
            HasProjectionInfo = false;
            ValidationMessage = validationMessage;
        }

        public string FileName { get; private set; }
        public bool HasProjectionInfo { get; private set; }
        public ValidationMessageType ValidationMessage { get; private set; }

        private static CadBrowseResult _noResult = new CadBrowseResult((string)null, false);
        internal static CadBrowseResult NoResult 
        { 
            get
            {
                return _noResult;
            }
        } 
    }

    internal class FileBrowser
    {
        internal static ImageBrowseResult BrowseForImage()
        {
            string fileName = ShowFileChooser(VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.SetupWindowImageFiles, Constants.SupportedImageExtensions);
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                // Size is checked before decoding, so an oversized image is never loaded. A file
                // whose size cannot be read also fails here and is reported as too large.
                if (!ValidateFileSize(fileName, ClientApplicationConfiguration.SmartMap_MaxImageFileSize))
                {
                    // the provided image file is greater than the allowed maximum file size.
                    return new ImageBrowseResult(ValidationMessageType.FileExceedsTheMaximumAllowedSize);
                }

                BitmapImage image = LoadBitmapImage(fileName);
                // Null means the file could not be read or decoded as an image, which is reported
                // as damaged or unsupported.
                if (image == null)
                {
                    return new ImageBrowseResult(ValidationMessageType.FileDamagedOrNotSupported);
                }

                return new ImageBrowseResult(fileName, image);
            }

            return ImageBrowseResult.NoResult;
        }

        internal static ShapeFileBrowseResult BrowseForShapeFile()
        {
            string fileName = ShowFileChooser(VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.ShapeFile, Constants.SupportedShapefileExtensions);
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                if (!ValidateFileSize(fileName, ClientApplicationConfiguration.SmartMap_MaxShapeFileSize))
                {
                    // the provided shape file is greater than the allowed maximum file size.
                    return new ShapeFileBrowseResult(ValidationMessageType.FileExceedsTheMaximumAllowedSize);
                }

                // Projection data is fetched first, but the && skips validation when no .prj sits
                // beside the file; e.g. roads.shp needs roads.prj. A shapefile without a valid
                // projection still succeeds, with HasProjectionInfo false.
                ProjectionHelper.ProjectFileData projectFileData = ProjectionHelper.GetProjectFileContentSafe(fileName);
                return new ShapeFileBrowseResult(fileName, HasSupportFile(fileName, ".prj") 
                    && ProjectionHelper.ValidateProjectFile(projectFileData.FileName, projectFileData.Content, true, false));
            }

            return ShapeFileBrowseResult.NoResult;
        }

        internal static CadBrowseResult BrowseForCad()
        {
            string fileName = ShowFileChooser(VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.Cad, Constants.SupportedCadExtensions);
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                if (!ValidateFileSize(fileName, ClientApplicationConfiguration.SmartMap_MaxCadFileSize))
                {
                    // the provided cad file is greater than the allowed maximum file size.
                    return new CadBrowseResult(ValidationMessageType.FileExceedsTheMaximumAllowedSize);
                }

                // Same projection rule as for shapefiles: a valid sibling .prj is needed for
                // HasProjectionInfo, but a missing one does not reject the CAD file.
                ProjectionHelper.ProjectFileData projectFileData = ProjectionHelper.GetProjectFileContentSafe(fileName);
                return new CadBrowseResult(fileName, HasSupportFile(fileName, ".prj") 
                    && ProjectionHelper.ValidateProjectFile(projectFileData.FileName, projectFileData.Content, true, false));
            }

            return CadBrowseResult.NoResult;
        }

        /// <summary>
        /// NoError and any unlisted value map to an empty string, so only the two failure kinds
        /// produce text.
        /// </summary>
        internal static string GetErrorMessage(ValidationMessageType validationMessage)
        {
            switch (validationMessage)
            {
                case (ValidationMessageType.FileExceedsTheMaximumAllowedSize):
                {
                    return VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.LoadingErrorFileExceedsTheMaximumAllowed;
                }
                case (ValidationMessageType.FileDamagedOrNotSupported):
                {
                    return VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.LoadingErrorFileNotSupportedOrDamaged;
                }
                default:
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Builds a one-entry filter from the extension list, used as given; e.g. name Images with
        /// *.png and *.jpg gives "Images (*.png, *.jpg)|*.png;*.jpg". Returns null when the dialog
        /// result is false or null, or when the chosen name is blank.
        /// </summary>
        private static string ShowFileChooser(string fileTypeName, string[] fileFormats)
        {
            var openFileDialog = new OpenFileDialog();

            openFileDialog.Multiselect = false;
            openFileDialog.Filter = string.Format(
                CultureInfo.InvariantCulture,
                "{0} ({1})|{2}",
                fileTypeName,
                string.Join(", ", fileFormats),
                string.Join(";", fileFormats)
            );

            var result = openFileDialog.ShowDialog();
            if (result.HasValue && result.Value && !string.IsNullOrWhiteSpace(openFileDialog.FileName))
            {
                return openFileDialog.FileName;
            }

            return null;
        }

        /// <summary>
        /// Validates that the selected file size is no more than the maximum allowed value.
        /// </summary>
        /// <param name="fileName">The full image file name (with path).</param>
        /// <param name="maxFileSize">The maximum allowed image file size from the user setting.</param>
        /// <returns>True if valid. False otherwise.</returns>
        private static bool ValidateFileSize(string fileName, long maxFileSize)
        {
            // Any error reading the length, such as a missing file or denied access, yields false;
            // a size equal to the limit passes.
            try
            {
                long fileSize = (new FileInfo(fileName)).Length;
                return (fileSize <= maxFileSize);
            }
            catch (Exception)
            {
                // Do nothing.
            }
            return false;
        }


        private static bool HasSupportFile(string fileName, string supportFileExtension)
        {
            try
            {
                // ChangeExtension replaces only the last extension, e.g. C:\maps\roads.shp with
                // .prj gives C:\maps\roads.prj. A path that throws counts as no support file.
                string supportFilePath = Path.ChangeExtension(fileName, supportFileExtension);
                return File.Exists(supportFilePath);
            }
            catch (Exception)
            {
                // Do nothing.
            }
            return false;
        }

        private static BitmapImage LoadBitmapImage(string fileName)
        {
            try
            {
                var bmp = new BitmapImage();
                bmp.BeginInit();
                // OnLoad reads the whole file during EndInit, so decode errors are caught here and
                // the file is not kept open afterwards.
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.UriSource = new Uri(fileName);
                bmp.EndInit();
                // Freezing makes the bitmap read-only and usable from other threads.
                bmp.Freeze();

                return bmp;
            }
            catch (Exception)
            {
                // Do nothing.
            }
            return null;
        }
    }
}
