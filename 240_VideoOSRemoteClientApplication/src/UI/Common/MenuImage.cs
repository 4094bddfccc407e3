using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Keeps the images that a plug-in shows beside its Windows Forms menu items.
    /// </summary>
    public class MenuImage
    {
        public ImageList ImageList { get; set; }
    }
}
