/*
 * Keeps the CAD layer form's state and turns it into a CAD map layer backed by a file repository.
 * Changes to FileName, SRIDCode and SRIDCodeInputError rerun UpdateUiProperties, which recomputes
 * IsDataReady and StartEditAfterAdd, and changing HasProjectionInfo resets SRIDCode.
 * CopyFilesAndCreateLayerAsync creates the layer and copies the source files into its repository.
 * SaveAsync(layer, repository) then attaches a repository to a CAD layer, while the parameterless
 * SaveAsync only throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    public class AddCadLayerData : AddLayerDataBase, IAddLayerRepositoryData
    {
        public AddCadLayerData()
        {
            // Computes the initial readiness; with an empty FileName the data starts out not
            // ready.
            UpdateUiProperties();
        }

        public override UIElement UiForLayerType => new AddCadLayerUserControl(this);

        public override string NameOfMapType => Strings.AddLayerCadTypeName;

        private string _fileName = string.Empty;

        public override string FileName
        {
            get => _fileName; 
            set
            {
                if (SetProperty(ref _fileName, value))
                {
                    // The suggested layer name is the file name without folder or extension, so a
                    // file named floor1 with any extension gives floor1.
                    SuggestedName = Path.GetFileNameWithoutExtension(value);
                    UpdateUiProperties();
                }
            }
        }

        private bool _hasProjectionInfo;

        public bool HasProjectionInfo
        {
            get => _hasProjectionInfo; 
            set
            {
                // Switching the projection source discards any entered SRID. The reset goes
                // through the SRIDCode setter, which recomputes readiness when the value actually
                // changes.
                if (SetProperty(ref _hasProjectionInfo, value))
                {
                    SRIDCode = int.MinValue;
                }
            }
        }
        
        /// <summary>
        /// int.MinValue means that no SRID code has been entered.
        /// </summary>
        private int _sridCode = int.MinValue;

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

        private bool _sridCodeInputError;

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

        public override async Task<IRepositionableMapLayer> SaveAsync()
        {
            await Task.Delay(0); 
            throw new InvalidOperationException(NameOfMapType + " this type does not support SaveAsync.");
        }


        public async Task SaveAsync(MapLayer layer, VideoOS.RemoteClient.GisMapData.Repositories.Repository repository)
        {
            if (!IsDataReady)
            {
                throw new InvalidOperationException(NameOfMapType + " data cannot be saved because it is not ready.");
            }

            // Does nothing if the layer is not a CadMapLayer or the repository is null. The level
            // is null outside a building.
            if (layer is CadMapLayer cadMapLayer && repository != null)
            {
                await cadMapLayer.AddRepositoryDataAsync(repository, GisMapModel.UiContext);
                cadMapLayer.Level = AddLayerViewModel.Building?.SelectedLevel;
                cadMapLayer.RepositoryId = repository.Id;
            }
        }

        public async Task<RepositoryLayerData> CopyFilesAndCreateLayerAsync()
        {
            if (!IsDataReady)
            {
                throw new InvalidOperationException(NameOfMapType + " data not ready, files cannot be copied.");
            }

            var newCadMapLayer = new CadMapLayer(GisMapModel);
            newCadMapLayer.Srid = CurrentValidSridValue();
            // If the created repository is not a FileRepository, no files are copied and the
            // result carries a null Repository.
            var fileRepository = newCadMapLayer.CreateRepository() as VideoOS.RemoteClient.GisMapData.Repositories.FileRepository;
            if (fileRepository != null)
            {
                // Null is passed when the file has projection info; otherwise the .prj and .~prj
                // extensions are handed to the copy helper.
                var allFilesInSourceDir = await FileCopy.CopyAllFilesInDirectoryWithSameNameAsync(FileName, fileRepository.SourceDirectory,
                    HasProjectionInfo ? null : new string[]{".prj", ".~prj"});

                fileRepository.Name = Path.GetFileName(FileName);
                fileRepository.PrimaryFileName = Path.GetFileName(FileName);
                fileRepository.FileNames = allFilesInSourceDir.ToArray();
                fileRepository.OriginalPath = Path.GetDirectoryName(FileName);
            }

            return new RepositoryLayerData { MapLayer = newCadMapLayer, Repository = fileRepository };
        }

        /// <summary>
        /// With HasProjectionInfo false and SRIDCode 100 this gives 100. With projection info
        /// present, or with SRIDCode at int.MinValue, it gives -1.
        /// </summary>
        internal int CurrentValidSridValue()
        {
            if (!HasProjectionInfo && SRIDCode >= 0)
            {
                return SRIDCode;
            }
            
            return -1;
        }

        private void UpdateUiProperties()
        {
            // Edit after add is requested when neither the file nor a valid entered code supplies
            // a projection.
            StartEditAfterAdd = !HasProjectionInfo && !ProjectionHelper.IsValid(SRIDCode);

            // Inside a building, readiness waits until the building's levels are loaded, since the
            // saved layer takes the selected level.
            bool shouldWaitForLevels = (AddLayerViewModel?.IsInBuilding ?? false) && AddLayerViewModel.Building.LevelsLoadState != LoadStates.Loaded;
            if (!shouldWaitForLevels && HasFileName && IsProjectionReadyIfAny)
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
        /// An unused SRID (-1) passes. Otherwise the code must pass ProjectionHelper.IsValid, and
        /// any flagged text input blocks readiness.
        /// </summary>
        private bool IsProjectionReadyIfAny => !SRIDCodeInputError && (CurrentValidSridValue() == -1  || ProjectionHelper.IsValid(SRIDCode));

    }
}
