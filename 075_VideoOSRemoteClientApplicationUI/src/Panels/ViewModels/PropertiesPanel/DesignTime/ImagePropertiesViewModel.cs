/*
 * Exposes the image panel's settings as plain auto-properties with an empty constructor, so every
 * value starts at its default (null strings and commands, false) until something assigns it.
 */
using VideoOS.RemoteClient.Application.Data;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel.DesignTime
{
    /// <summary>
    /// The string holds another view model's full type name; renaming that type does not update
    /// this text.
    /// </summary>
    [DesignTimeDataType("VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel.ImagePropertiesViewModel")]
    public class ImagePropertiesViewModel : ViewModelBase
    {
        public bool MaintainAspectRatio { get; set; }
        public ImageLocation CurrentImageLocation { get; set; }
        public string ImageFileName { get; set; }
        public string EmbeddedImageFileName { get; set; }
        public string ToolTipText { get; set; }
        public ICommand SelectImageCommand { get; set; }
        public ICommand UploadImageCommand { get; set; }


        public ImagePropertiesViewModel()
        {
        }
    }
}
