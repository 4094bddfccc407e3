using System;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Keeps the images that a plug-in shows beside its Windows Forms menu items; disposing it disposes its image list.
    /// </summary>
    public class MenuImage : IDisposable
    {
        public ImageList ImageList { get; set; }

        public void Dispose()
        {
            ImageList?.Dispose();
        }
    }
}
