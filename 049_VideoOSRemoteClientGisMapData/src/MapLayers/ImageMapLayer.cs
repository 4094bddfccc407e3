/*
 * Represents a map layer backed by an image file in a repository, placed on the map through a
 * transform and optionally tied to a building level. LoadAsync restores RepositoryId and
 * TransformInfo from ImageLayerData. LoadRepositoryAsync then gets the repository's image file
 * names, locally if it can and otherwise from the server, and SetFileInfo picks the main image and
 * the thumbnails from them. Save writes the repository id, transform and level id back. Selection,
 * setup mode and reposition mode are chained: leaving setup mode deselects the layer, and
 * deselecting ends reposition mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using VideoOS.RemoteClient.GisMapData.Commands;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.Repositories;
using VideoOS.GisMapSharedData;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.Utilities.Validation;
using VideoOS.Utilities;
using Annotations = VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using ThinkGeo.Core;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    [Datagram(typeof(ImageLayerData))]
    public class ImageMapLayer : MapLayer, IRepositoryDependent, IRepositionableMapLayer, ISelectableMapLayer, ILevelBoundMapEntity
    {
        private Guid _repositoryId;
        /// <summary>
        /// Defaults to NotTransformed so a layer without saved transform data still holds a value.
        /// </summary>
        private GisTransformInfo _transformInfo = GisTransformInfo.NotTransformed;
        private string _fileName = string.Empty;

        private bool _isSelected;
        private bool _isInSetupMode;
        private bool _isRepositionMode;
        private string _thumbnailLargeFileName;
        private string _thumbnailSmallFileName;
        private bool _disposed;

        public ImageMapLayer(IGisMapModel model) : base(model)
        {
            ItemsLoadState = LoadStates.DataReady;
        }

        #region IPersistable<ImageLayerData> Members

        /// <summary>
        /// RepositoryId and TransformInfo are persisted and mark the layer dirty; FileName and the
        /// thumbnail names come from the repository and never set IsDirty.
        /// </summary>
        [Datafield]
        public Guid RepositoryId
        {
            get { return _repositoryId; }
            set { IsDirty |= SetProperty(ref _repositoryId, value, "RepositoryId"); }
        }

        public string FileName
        {
            get { return _fileName; }
            set { SetProperty(ref _fileName, value, "FileName"); }
        }

        public bool HasThumbnails { get; private set; }

        public string ThumbnailLargeFileName
        {
            get { return _thumbnailLargeFileName; }
            set { SetProperty(ref _thumbnailLargeFileName, value, "ThumbnailLargeFileName"); }
        }
        public string ThumbnailSmallFileName
        {
            get { return _thumbnailSmallFileName; }
            set { SetProperty(ref _thumbnailSmallFileName, value, "ThumbnailSmallFileName"); }
        }

        [Datafield]
        public GisTransformInfo TransformInfo
        {
            get { return _transformInfo; }
            set { IsDirty |= SetProperty(ref _transformInfo, value, "TransformInfo"); }
        }

        /// <summary>
        /// Returns the primary image file name, whatever repositoryId is passed.
        /// </summary>
        public string PreviewImageFileName(Guid repositoryId)
        {
            return this._fileName;
        }

        [Annotations.CanBeNull]
        public MapLevel Level { get; set; }

        /// <summary>
        /// Returns true when the data has no level id (Guid.Empty). Otherwise it looks the level up
        /// in the active building and returns false if it is not found, leaving Level null.
        /// </summary>
        public bool BindFrom(object datagram)
        {
            var layerData = datagram as ImageLayerData;

            if (layerData.LevelId != Guid.Empty)
            {
                Level = LookupLevelBy(layerData.LevelId);
                return Level != null;
            }

            return true;
        }
        #endregion

        #region IRepositionableMapLayer Members

        public bool IsRepositionMode
        {
            get 
            {
                return _isRepositionMode;
            }
            set 
            {
                SetProperty(ref _isRepositionMode, value, "IsRepositionMode");
            }
        }
        #endregion

        #region ISelectableMapLayer Members
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Deselecting also ends reposition mode, so an unselected layer cannot stay
                // repositionable.
                SetProperty(ref _isSelected, value, "IsSelected");
                if (value == false)
                    IsRepositionMode = false;
            }
        }

        /// <summary>
        /// Only a selected layer follows the workspace state; leaving setup mode then deselects it
        /// through IsInSetupMode.
        /// </summary>
        public void OnWorkspaceStateChanged(bool isInSetupMode)
        {
            if (_isSelected)
                IsInSetupMode = isInSetupMode;
        }

        private bool IsInSetupMode
        {
            get
            {
                return _isInSetupMode;
            }
            set
            {
                SetProperty(ref _isInSetupMode, value, "IsInSetupMode");
                // The chain continues here: false clears IsSelected, which in turn clears
                // IsRepositionMode.
                if (value == false)
                    IsSelected = false;
            }
        }
        #endregion

        #region IPersistable<ImageLayerData> Members

        public override async Task<bool> LoadAsync([Annotations.NotNull] object datagram, UIContext context)
        {
            datagram.NullCheck();
            var data = datagram as ImageLayerData;

            var result = await base.LoadAsync(data, context);
            // When the base load fails, the method returns before LoadState changes or the
            // repository is read.
            if (!result)
                return false;

            LoadState = LoadStates.Fetching;

            RepositoryId = data.RepositoryId;
            // A null transform in the data becomes NotTransformed; any other value is converted
            // from the contract type by an explicit cast.
            TransformInfo = data.TransformInfo == null ? GisTransformInfo.NotTransformed : (GisTransformInfo)data.TransformInfo;
            await LoadRepositoryAsync(context);

            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            // Cleared last because setting RepositoryId and TransformInfo above marks the layer
            // dirty, even though it only restores saved state.
            IsDirty = false;
            return true;
        }

        [Annotations.CanBeNull]
        private MapLevel LookupLevelBy(Guid levelId)
        {
            var building = Model?.BuildingsController.ActiveBuilding;
            return building?.Levels.FirstOrDefault(i => i.Id == levelId);
        }

        public override object Save(UIContext context)
        {
            var result = base.Save(context) as ImageLayerData;
            result.RepositoryId = _repositoryId;
            result.TransformInfo = (GisMapSharedData.DataContracts.TransformInfo)TransformInfo;
            // A layer without a level is saved with Guid.Empty, which BindFrom treats as having no
            // level.
            result.LevelId = Level?.Id ?? Guid.Empty;
            IsDirty = false;
            return result;
        }
        #endregion

        #region IRepositoryDependent Members

        public Repository CreateRepository()
        {
            return new ImageRepository(this);
        }

        private async Task LoadRepositoryAsync(UIContext context)
        {
            var supportedExtensions = new string[] { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };

            List<string> fileNames;
            // The local repository is tried first; the file names are fetched from the server only
            // when that lookup fails.
            if (_repositoryHelper.TryGetLocalRepository(RepositoryId, supportedExtensions, out fileNames))
            {
                SetFileInfo(fileNames);
            }
            else
            {
                List<String> fileNames2 = await _repositoryHelper.GetRepositoryFromServerAsync(Model, this, RepositoryId, supportedExtensions, context);
                SetFileInfo(fileNames2);
            }

            // Set even when no file names were found, so the layer still reaches the ready state.
            this.RepositoryLoadState = LoadStates.DataReady;
            this.CheckChildrenState();
        }

        /// <summary>
        /// Preview images will always have names ending with "_small" or "_medium"
        /// </summary>
        private void SetFileInfo(List<String> fileNames)
        {
            // A null or empty list leaves the current file names untouched.
            if (fileNames == null || !fileNames.Any())
                return;

            // A single file means the image has no thumbnails.
            if (fileNames.Count() == 1)
            {
                this.FileName = fileNames.First();
                this.HasThumbnails = false;
                return;
            }

            this.HasThumbnails = true;
            // The shortest name is taken as the primary image. For map.png, map_small.png and
            // map_medium.png, the 7-character map.png wins. The thumbnails are then the other
            // names ending in _small.png and _medium.png, and each stays null when no such name
            // exists.
            var minLength = fileNames.Min((img) => img.Length);
            var primaryFile = fileNames.FirstOrDefault((imageFile) => imageFile.Length == minLength);
            this.ThumbnailSmallFileName = fileNames.FirstOrDefault((filename) => filename != primaryFile && filename.EndsWith("_small.png"));
            this.ThumbnailLargeFileName = fileNames.FirstOrDefault((filename) => filename != primaryFile && filename.EndsWith("_medium.png"));
            this.FileName = primaryFile;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Prevents a second disposal and does no work on the finalizer path.
            if (_disposed || !disposing)
                return;

            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
