/*
 * Holds the image layer form's state and, on SaveAsync, builds an image map layer from the chosen
 * file. FileName and SelectedImage each recompute IsDataReady, which needs both to be set. Saving
 * copies the image into a new file repository and writes smaller PNG previews beside it, depending
 * on the image size. It then registers the repository with the layer and places the layer at the
 * clicked point on the selected building level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    public class AddImageLayerData : AddLayerDataBase
    {
        private string _fileName = string.Empty;

        public override string FileName
        {
            get => _fileName; 
            set
            {
                if (SetProperty(ref _fileName, value))
                {
                    // The suggested layer name is the file name without folder or extension.
                    SuggestedName = Path.GetFileNameWithoutExtension(value);
                    UpdateIsDataReady();
                }
            }
        }

        private BitmapImage _selectedImage;
        public BitmapImage SelectedImage
        {
            get => _selectedImage; 
            set
            {
                if (SetProperty(ref _selectedImage, value))
                {
                    UpdateIsDataReady();
                }
            }
        }
            
        public override UIElement UiForLayerType => new AddImageLayerUserControl(this);

        public override string NameOfMapType => Strings.AddLayerImageTypeName;

        public override async Task<VideoOS.RemoteClient.GisMapData.Interfaces.IRepositionableMapLayer> SaveAsync()
        {
            if (!IsDataReady)
            {
                throw new InvalidOperationException(NameOfMapType + " data cannot be saved because it is not ready.");
            }
            var newImageMapLayer = await CreateImageLayerAndRepository();
            return newImageMapLayer;
        }

        private async Task<ImageMapLayer> CreateImageLayerAndRepository()
        {
            var newImageMapLayer = new ImageMapLayer(GisMapModel);
            var fileNames = new List<string>();
            // The direct cast throws if the created repository is not a FileRepository.
            var fileRepository = (VideoOS.RemoteClient.GisMapData.Repositories.FileRepository)newImageMapLayer.CreateRepository();

            var copySourceFileTask = FileCopy.CopyFileAsync(FileName, fileRepository.SourceDirectory);
            var copySourceFileResult = await copySourceFileTask;
            // The copy's result string is listed first among the repository's file names, ahead of
            // any previews.
            fileNames.Add(copySourceFileResult);
            fileRepository.Name = Path.GetFileName(FileName);
            fileRepository.PrimaryFileName = Path.GetFileName(FileName);

            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            // OnLoad reads the whole image during EndInit, so the pixel sizes are available right
            // after it. Freeze then makes the bitmap immutable.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.UriSource = new Uri(FileName);
            bitmap.EndInit();
            bitmap.Freeze();

            void SaveResizedImages(int size, string postfix)
            {
                var renderTargetBitmap = GeneratePreviewImage(bitmap, size);
                var destinationFile = Path.Combine(fileRepository.SourceDirectory,
                    Path.GetFileNameWithoutExtension(FileName) + postfix + ".png");
                SaveBitmapToPng(renderTargetBitmap, destinationFile);
                fileNames.Add(destinationFile);
            }

            // Previews depend on the longer side. A 3000x1500 image gets a 1000-pixel _medium and
            // a 200-pixel _small PNG, 800x600 gets only _small, and 400x300 gets none.
            if (Math.Max(bitmap.PixelWidth, bitmap.PixelHeight) > 2000)
            {
                SaveResizedImages(1000, "_medium");
            }

            if (Math.Max(bitmap.PixelWidth, bitmap.PixelHeight) > 500)
            {
                SaveResizedImages(200, "_small");
            }

            fileRepository.FileNames = fileNames.ToArray();
            fileRepository.OriginalPath = Path.GetDirectoryName(FileName);

            await newImageMapLayer.AddRepositoryDataAsync(fileRepository, GisMapModel.UiContext);
            newImageMapLayer.RepositoryId = fileRepository.Id;
            // The extent is built around ClickedPoint from the original pixel size, not from a
            // preview's. The level is null outside a building.
            newImageMapLayer.Extent = GisMapViewModel.MapExtentManager.CreateExtentForNewImage(ClickedPoint, new Size(bitmap.PixelWidth, bitmap.PixelHeight));
            newImageMapLayer.Level = AddLayerViewModel.Building?.SelectedLevel;
            return newImageMapLayer;
        }

        private void UpdateIsDataReady()
        {
            // Ready only when a non-blank path and a loaded image are both present.
            if (!string.IsNullOrWhiteSpace(FileName) && SelectedImage != null)
            {
                IsDataReady = true;
            }
            else
            {
                IsDataReady = false;
            }
        }

        /// <summary>
        /// Draws the bitmap, scaled to GetRenderSize, into a visual and renders it at 96 DPI in
        /// Pbgra32. The size is truncated to whole pixels and the result is frozen.
        /// </summary>
        public static RenderTargetBitmap GeneratePreviewImage(BitmapImage bitmap, int maxWidthHeight)
        {
            var size = GetRenderSize(bitmap, maxWidthHeight);
            var dv = new DrawingVisual();
            using (var dc = dv.RenderOpen())
            {
                dc.DrawImage(bitmap, new Rect(0, 0, size.Width, size.Height));
            }

            var bmp = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(dv);
            bmp.Freeze();
            return bmp;
        }

        /// <summary>
        /// Scales the longer side to maxWidthHeight and the other side in proportion. For example,
        /// 3000x1500 with 1000 gives ratio 3, so 1000x500, while 1500x3000 gives 500x1000. Square
        /// images take the height branch and get maxWidthHeight on both sides.
        /// </summary>
        private static Size GetRenderSize(BitmapImage bitmap, int maxWidthHeight)
        {
            Size size = new ();
            if (bitmap.PixelWidth > bitmap.PixelHeight)
            {
                double ratio = (double)bitmap.PixelWidth / maxWidthHeight;
                size.Width = maxWidthHeight;
                size.Height = bitmap.PixelHeight / ratio;
            }
            else //if equal default to setting height
            {
                double ratio = (double)bitmap.PixelHeight / maxWidthHeight;
                size.Height = maxWidthHeight;
                size.Width = bitmap.PixelWidth / ratio;
            }

            return size;
        }

        /// <summary>
        /// Encodes the bitmap as a single-frame PNG and writes it to the given path.
        /// </summary>
        private static void SaveBitmapToPng(RenderTargetBitmap bitmap, string destinationFilePath)
        {
            var pngImage = new PngBitmapEncoder();
            var frame = BitmapFrame.Create(bitmap);
            pngImage.Frames.Add(frame);
            using (Stream stream = File.OpenWrite(destinationFilePath))
            {
                pngImage.Save(stream);
            }
        }
    }
}
