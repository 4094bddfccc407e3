/*
 * Holds the user's choices for adding a shape-file layer and turns them into a ShapeFileMapLayer
 * with its file repository. Setting FileName, HasProjectionInfo, SRIDCode or SRIDCodeInputError
 * reruns UpdateUiProperties, which decides IsDataReady and whether editing continues after the
 * add. CopyFilesAndCreateLayerAsync copies the shape file and its same-named siblings into a new
 * repository and builds the spatial index. SaveAsync(layer, repository) then attaches that
 * repository to the layer, and both steps demand IsDataReady. The parameterless SaveAsync is not
 * supported for this type.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Repositories;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using ThinkGeo.Core;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    public class AddShapeFileMapLayerData : AddLayerDataBase, IAddLayerRepositoryData
    {
        private bool _hasProjectionInfo;
        private bool _sridCodeInputError;
        private string _fileName = string.Empty;
        /// <summary>
        /// int.MinValue marks that no SRID is set; the user control resets to it on blank or
        /// invalid input.
        /// </summary>
        private int _sridCode = int.MinValue;
        
        private Color _shapeFillColor = (Color)ColorConverter.ConvertFromString(ShapeFileMapLayer.DefaultFillColor);
        private Color _shapeLineColor = (Color)ColorConverter.ConvertFromString(ShapeFileMapLayer.DefaultLineColor);

        public AddShapeFileMapLayerData()
        {
            // Runs before Init, so the level check sees no building; with the empty file name
            // IsDataReady ends false.
            UpdateUiProperties();
        }

        public override UIElement UiForLayerType => new AddShapeFileMapLayerUserControl(this);

        public override string NameOfMapType => Strings.AddLayerShapeFileMapTypeName;

        public override string FileName
        {
            get => _fileName;
            set
            {
                if (SetProperty(ref _fileName, value))
                {
                    // For example, a path ending in roads.shp suggests the name roads.
                    SuggestedName = Path.GetFileNameWithoutExtension(value);
                    UpdateUiProperties();
                }
            }
        }

        public bool HasProjectionInfo
        {
            get => _hasProjectionInfo;
            set
            {
                if (SetProperty(ref _hasProjectionInfo, value))
                {
                    UpdateUiProperties();
                }
            }
        }

        public int SRIDCode
        {
            get => _sridCode;
            set
            {
                if (SetProperty(ref _sridCode, value))
                {
                    UpdateUiProperties();
                }
            }
        }

        public bool SRIDCodeInputError
        {
            get => _sridCodeInputError;
            set
            {
                if (SetProperty(ref _sridCodeInputError, value))
                {
                    UpdateUiProperties();
                }
            }
        }

        public Color ShapeFillColor
        {
            get => _shapeFillColor;
            set => SetProperty(ref _shapeFillColor, value);
        }

        public Color ShapeLineColor
        {
            get => _shapeLineColor;
            set => SetProperty(ref _shapeLineColor, value);
        }

        public override async Task<IRepositionableMapLayer> SaveAsync()
        {
            await Task.Delay(0);
            // Because the method is async, the exception arrives as a faulted task rather than at
            // the call.
            throw new InvalidOperationException(NameOfMapType + " this type does not support SaveAsync.");
        }

        public async Task SaveAsync(MapLayer layer, Repository repository)
        {
            if (!IsDataReady)
            {
                throw new InvalidOperationException(NameOfMapType + " data cannot be saved because it is not ready.");
            }

            // Any other layer type or a null repository makes the call do nothing.
            if ((layer is ShapeFileMapLayer shapeLayer) && (repository != null))
            {
                await shapeLayer.AddRepositoryDataAsync(repository, GisMapModel.UiContext);
                // Null when the dialog has no building, so the layer then gets no level.
                shapeLayer.Level = AddLayerViewModel.Building?.SelectedLevel;
                shapeLayer.RepositoryId = repository.Id;
            }
        }

        public async Task<RepositoryLayerData> CopyFilesAndCreateLayerAsync()
        {
            if (!IsDataReady)
            {
                throw new InvalidOperationException(NameOfMapType + " data cannot be saved because it is not ready.");
            }

            var newShapeFileMapLayer = new ShapeFileMapLayer(GisMapModel)
            {
                Srid = CurrentValidSridValue(),
                FillColor = new ColorConverter().ConvertToString(ShapeFillColor),
                LineColor = new ColorConverter().ConvertToString(ShapeLineColor)
            };

            // Only a FileRepository gets files and an index; otherwise the result carries the
            // layer with a null repository.
            FileRepository repository = newShapeFileMapLayer.CreateRepository() as FileRepository;
            if (repository != null)
            {
                // When the file has its own projection every sibling is copied; otherwise .prj and
                // .~prj siblings are left out and the layer carries the Srid set above instead.
                var files = await FileCopy.CopyAllFilesInDirectoryWithSameNameAsync(FileName, repository.SourceDirectory,
                    HasProjectionInfo ? null : new[] {".prj", ".~prj"});
                try
                {
                    // Task.Run to process on a thread pool thread
                    await Task.Run(() =>
                    {
                        var primaryFileName = Path.Combine(repository.SourceDirectory, Path.GetFileName(FileName));
                        ShapeFileFeatureLayer.BuildIndexFile(primaryFileName,
                                    BuildIndexMode.Default);
                    });
                }
                catch (InvalidOperationException)
                {
                    // Both library exceptions become KnownSaveException with a translated message;
                    // any other exception passes through unchanged.
                    throw new KnownSaveException(Strings.LoadingErrorFileNotSupportedOrDamaged);
                }
                catch (FileNotFoundException)
                {
                    throw new KnownSaveException(Strings.LoadingErrorSupportingFileMissing);
                }

                // Reached only after the index was built, so a failed build leaves these fields
                // unset.
                repository.Name = FileName;
                repository.PrimaryFileName = Path.GetFileName(FileName);
                repository.FileNames = files.ToArray();
                repository.OriginalPath = Path.GetDirectoryName(FileName);
            }

            return new RepositoryLayerData
            {
                MapLayer = newShapeFileMapLayer,
                Repository = repository
            };
        }

        /// <summary>
        /// Example: with no projection in the file and SRIDCode 4326 this gives 4326; SRIDCode
        /// int.MinValue, or any code when the file has its own projection, gives -1.
        /// </summary>
        internal int CurrentValidSridValue()
        {
            if (!HasProjectionInfo && (SRIDCode >= 0))
            {
                return SRIDCode;
            }
            else
            {
                return -1;
            }
        }

        private void UpdateUiProperties()
        {
            // Editing continues after the add when neither the file nor a valid typed SRID gives a
            // projection.
            StartEditAfterAdd = !HasProjectionInfo && !ProjectionHelper.IsValid(SRIDCode);
    
            // Inside a building whose levels are not yet loaded the data is never ready; outside a
            // building this flag is false.
            bool isLevelDataLoading = (AddLayerViewModel?.IsInBuilding ?? false) && (AddLayerViewModel.Building.LevelsLoadState != LoadStates.Loaded);
            if (!isLevelDataLoading && HasFileName && IsProjectionReadyIfAny)
            {
                IsDataReady = true;
            }
            else
            {
                IsDataReady = false;
            }
        }

        private bool HasFileName => !string.IsNullOrWhiteSpace(FileName);

        /// <summary>
        /// Ready when the SRID text has no error and either no SRID applies (-1) or the code is
        /// valid. For example, a file without projection and an empty SRID box is still ready, with
        /// StartEditAfterAdd true.
        /// </summary>
        private bool IsProjectionReadyIfAny => !SRIDCodeInputError && ((CurrentValidSridValue() == -1) || ProjectionHelper.IsValid(SRIDCode));
    }
}
