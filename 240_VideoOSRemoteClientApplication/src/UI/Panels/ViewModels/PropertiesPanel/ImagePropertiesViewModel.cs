/*
 * Backs the properties panel for an image view item. Aspect-ratio and file-name edits are written
 * straight to the ImageViewItem when the value actually changes. The image location is kept only
 * here, and the item is switched by the select and upload commands. Selecting a file puts the item
 * into path mode; uploading loads the file into the item and switches it to embedded mode. Dispose
 * drops the embedded image when the panel ends in path mode, then marks the item as modified.
 */
using System;
using System.IO;
using System.Windows.Input;
using Microsoft.Win32;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using ImageContentTypeStrings = VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType.resources.Strings;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel;

public sealed class ImagePropertiesViewModel : ViewModelBase, IDisposable
{
    private ImageViewItem _viewItem;
    private bool _maintainAspectRatio;
    private string _imageFileName;
    /// <summary>
    /// The panel's own copy of where the image comes from; setting it does not change the view
    /// item.
    /// </summary>
    private ImageLocation _currentImageLocation;

    internal ImagePropertiesViewModel(ImageViewItem viewItem)
    {
        _viewItem = viewItem;
        _maintainAspectRatio = _viewItem.MainTainImageAspectRatio;
        _imageFileName = _viewItem.ImageFileName;
        _currentImageLocation = _viewItem.EmbedImage ? ImageLocation.Embedded : ImageLocation.FromPath;
    }

    public bool MaintainAspectRatio
    {
        get => _maintainAspectRatio;
        set
        {
            // SetProperty returns false when the value is unchanged, so the item is written only
            // on a real change.
            if (!SetProperty(ref _maintainAspectRatio, value))
                return;

            _viewItem.MainTainImageAspectRatio = value;
        }
    }

    public ImageLocation CurrentImageLocation
    {
        get => _currentImageLocation;
        set => SetProperty(ref _currentImageLocation, value);
    }

    public string ImageFileName
    {
        get => _imageFileName;
        set
        {
            if (!SetProperty(ref _imageFileName, value))
                return;

            _viewItem.ImageFileName = value;
        }
    }

    /// <summary>
    /// Only the file-name part of the stored path, shown for embedded images.
    /// </summary>
    public string EmbeddedImageFileName => Path.GetFileName(_imageFileName);

    public string ToolTipText => ImageContentTypeStrings.EmbedToolTip;

    /// <summary>
    /// A new command object is created each time this property is read.
    /// </summary>
    public ICommand SelectImageCommand => new DelegateCommand(_ =>
    {
        var fileName = SelectImageFile();

        // A new OpenFileDialog returns an empty name when cancelled, so cancelling leaves every
        // setting as it was.
        if (string.IsNullOrEmpty(fileName))
            return;

        CurrentImageLocation = ImageLocation.FromPath;
        ImageFileName = fileName;
        _viewItem.EmbedImage = false;

        // The ImageFileName setter raises this only on a change; raising it here also refreshes
        // the panel when the same file is picked again. EmbeddedImageFileName has no setter, so it
        // always needs this explicit notice.
        OnPropertyChanged(nameof(ImageFileName));
        OnPropertyChanged(nameof(EmbeddedImageFileName));
    });

    private string SelectImageFile()
    {
        var openFileDialog = new OpenFileDialog
        {
            Filter = ImageContentType.ImageContentFilter
        };

        openFileDialog.ShowDialog();

        return openFileDialog.FileName;
    }

    /// <summary>
    /// Upload is allowed only while a file name is set and the image still comes from a path.
    /// </summary>
    public ICommand UploadImageCommand => new DelegateCommand(_ => { UploadEmbeddedImage(ImageFileName); },
        _ => ImageFileName != null && _currentImageLocation == ImageLocation.FromPath);

    private void UploadEmbeddedImage(string fileName)
    {
        try
        {
            if (!string.IsNullOrEmpty(fileName) && _viewItem.LoadEmbeddedImage(fileName))
            {
                // Takes the item's file name after loading, so the panel shows whatever name the
                // item now holds.
                ImageFileName = _viewItem.ImageFileName;
                _viewItem.EmbedImage = true;
                CurrentImageLocation = ImageLocation.Embedded;
            }
        }
        catch (ArgumentException ex)
        {
            // Only an ArgumentException from loading is shown, as a warning with no owner window;
            // any other exception propagates.
            WpfMessageBox.Show((System.Windows.Window)null, ex.Message,
                ImageContentTypeStrings.ImageViewItemName,
                WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
        }
    }

    public void Dispose()
    {
        // Ending in path mode throws away any embedded image uploaded in this session, so only the
        // chosen file path remains.
        if (_currentImageLocation == ImageLocation.FromPath)
            _viewItem.EmbeddedImage = null;

        _viewItem.NotifyModified();
    }
}
