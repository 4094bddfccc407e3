/*
 * Builds RepositionableProjectionConverter instances for map layers. Each converter pairs a source
 * projection with the Bing Maps projection and can carry an offset, rotation, scale and pivot. The
 * source projection comes from the layer's SRID when one is set, and otherwise from a .prj file
 * that sits next to the map file. When a .prj file cannot be parsed, the user is warned, an error
 * is logged and the file can be renamed to .~prj so that later lookups skip it. Smaller helpers
 * check an SRID and read a .prj file, and they return false or an empty result instead of
 * throwing.
 */
using System;
using System.IO;
using System.Windows;
using Microsoft.Extensions.Logging;
using ThinkGeo.Core;
using VideoOS.Common.Telemetry;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils
{
    using Telemetry = VideoOS.Common.Telemetry.Telemetry;
    internal static class ProjectionHelper
    {
        /// <summary>
        /// The fileName argument replaces the layer's own FileName when finding the .prj file, both
        /// for transformed and untransformed layers.
        /// </summary>
        internal static RepositionableProjectionConverter TryCreateProjection(string fileName,
            ProjectionSupportedLayer sourceMapLayer)
        {
            if (TryCreateTransformedProjection(sourceMapLayer, out var transformProjection, fileName))
            {
                return transformProjection;
            }

            return TryCreateProjection(fileName, sourceMapLayer.Srid);
        }

        internal static RepositionableProjectionConverter TryCreateProjection(ProjectionSupportedLayer sourceMapLayer)
        {
            if (TryCreateTransformedProjection(sourceMapLayer, out var projectionConverter))
            {
                return projectionConverter;
            }

            return TryCreateProjection(sourceMapLayer.FileName, sourceMapLayer.Srid);
        }

        /// <summary>
        /// With only fileName and srid given, the converter has no offset, no rotation, scale 1 and
        /// no pivot, so it applies the projection alone.
        /// </summary>
        internal static RepositionableProjectionConverter TryCreateProjection(string fileName, int srid,
            double rotation = 0, Point? offSet = null, double scale = 1, PointShape pivotPoint = null)
        {
            var converter = new RepositionableProjectionConverter()
            {
                PivotPoint = pivotPoint,
                OffSet = (offSet ?? new Point(0, 0)).ToPointShape(),
                Rotation = rotation,
                Scale = scale
            };

            RepositionableProjectionConverter projection = converter;

            // The value -1 means the layer has no SRID of its own, so the projection has to come
            // from a .prj file.
            if (srid != -1)
            {
                // Manually specified SRID overrides what is embedded in the file itself. It should probably be the other way around...
                projection.InternalProjection =
                    new Projection((Projection.ConvertEpsgToProjString(srid)));
                // The external side is always the Bing Maps projection, so converted vertices land
                // in the map's display coordinates.
                projection.ExternalProjection = new Projection(Projection.GetBingMapProjString());
            }
            else
            {
                // Resolve the .prj file (projection definition) path by replacing file extension
                // with .prj for the original file.
                // Open the .prj file if it exists, and use its content as projection definition. 
                try
                {
                    // The .prj path is the file name cut at its last '.', so "site.tif" becomes
                    // "site.prj".
                    int index = fileName.LastIndexOf('.');
                    string fileNameNoSuffix = fileName.Remove(index);
                    string prjFile = fileNameNoSuffix + ".prj";

                    // Definition is embedded in file next to the image. Extract projection from it.
                    if (File.Exists(prjFile))
                    {
                        string prjFileContent = File.ReadAllText(prjFile);
                        // An invalid .prj leaves both projections unset, and ValidateProjectFile
                        // has already shown its own warning and renamed the file.
                        if (ValidateProjectFile(prjFile, prjFileContent))
                        {
                            projection.InternalProjection =
                                new Projection((Projection.ConvertWktToProjString(prjFileContent)));
                            projection.ExternalProjection =
                                new Projection(Projection.GetBingMapProjString());
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception while finding or reading the .prj ends here with a warning
                    // box, and the converter is returned without projections.
                    ReportProjectFileIsBroken(fileName);
                }
            }

            return projection;
        }

        /// <summary>
        /// The file counts as valid only when its WKT converts to a proj string that is not blank;
        /// any exception from the conversion counts as invalid.
        /// </summary>
        public static bool ValidateProjectFile(string prjFileName, string prjFileContent,
            bool showWarningMessage = true, bool deactivateInvalidProjectFile = true)
        {
            bool projectionContentIsValid = false;

            try
            {
                var projection = new Projection(Projection.ConvertWktToProjString(prjFileContent));
                projectionContentIsValid = !string.IsNullOrWhiteSpace(projection.ProjString);
            }
            catch (Exception)
            {
                // ignored
            }

            if (!projectionContentIsValid)
            {
                if (showWarningMessage)
                {
                    ReportProjectFileIsBroken(prjFileName);
                }

                // The error is logged even when showWarningMessage is false, so silent callers
                // still leave a trace.
                var log = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
                log.LogError("Failed to parse .prj project file '{FileName}'. Project file ignored.", prjFileName);

                if (deactivateInvalidProjectFile)
                {
                    // After the rename, File.Exists finds no .prj file, so the same broken file
                    // does not trigger the warning again.
                    DeactivateProjectFileBy(prjFileName, log);
                }
            }

            return projectionContentIsValid;
        }

        private static bool TryCreateTransformedProjection(ProjectionSupportedLayer sourceMapLayer,
            out RepositionableProjectionConverter projectionConverter, string fileName = null)
        {
            // The transform path is used only for layers that were repositioned.
            if (sourceMapLayer.TransformInfo != GisTransformInfo.NotTransformed)
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = sourceMapLayer.FileName;
                }

                // The pivot is the layer's top-left corner converted from latitude/longitude to
                // Bing coordinates, so rotation and scale act about that corner.
                projectionConverter = TryCreateProjection(fileName, sourceMapLayer.Srid,
                    sourceMapLayer.GetRotation(),
                    sourceMapLayer.GetOffSet(),
                    sourceMapLayer.GetScale(),
                    sourceMapLayer.TransformInfo.TopLeftCornerPoint.FromLatLongToBing());

                return true;
            }

            projectionConverter = null;
            return false;
        }

        private static void ReportProjectFileIsBroken(string prjFileName)
        {
            var message = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                resources.Strings.ProjectFileParseFailedMessage,
                prjFileName);
            // The message box is modal and has no owner window.
            WpfMessageBox.Show(null,
                message,
                resources.Strings.ProjectFileParseFailedTitle,
                WpfMessageBoxButton.OK,
                WpfMessageBoxImage.Warning);
        }

        private static void DeactivateProjectFileBy(string prjFileName, ILogger log)
        {
            // newName starts as the original name so the error log still names a file if
            // ChangeExtension fails.
            string newName = prjFileName;
            try
            {
                newName = Path.ChangeExtension(prjFileName, ".~prj");
                // File.Move throws if "map.~prj" already exists, and that case is only logged.
                File.Move(prjFileName, newName);
                log.LogWarning("Projection file renamed to '{FileName}'.", newName);
            }
            catch (Exception exception)
            {
                log.LogError("Unable to rename file '{FileName}'. Error {Exception}", newName, exception);
            }
        }

        internal static bool IsValid(int srid)
        {
            try
            {
                // int.MinValue is rejected outright; an empty proj string or any exception from
                // the EPSG lookup also makes the SRID invalid.
                return srid != int.MinValue && Projection.ConvertEpsgToProjString(srid) != string.Empty;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public struct ProjectFileData
        {
            public string FileName;
            public string Content;
        }

        public static ProjectFileData GetProjectFileContentSafe([NotNull]string masterFileName)
        {
            string content = "";

            try
            {
                // Path.ChangeExtension replaces only the final extension, so "C:\maps\site.tif"
                // becomes "C:\maps\site.prj".
                var projectionFile = Path.ChangeExtension(masterFileName, ".prj");
                content = File.ReadAllText(projectionFile);

                return new ProjectFileData() { FileName = projectionFile, Content = content } ;
            }
            catch
            {
                // ignored
            }

            // On any failure the result has FileName and Content both null, not the empty string
            // set above.
            return default(ProjectFileData);
        }
    }
}
