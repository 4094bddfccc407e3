using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn.PlatformAddIn.UI
{
#pragma warning disable CS1591

    /// <summary>
    /// Pause Video Delegate
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="image"></param>
    public delegate void PauseVideoDelegate(PauseVideoControl sender, Image image);
    
}
