/*
 * Lets a grid cell type expose an Enabled flag that can be read and changed.
 */
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.UI.Forms;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    internal interface IDisableableDgvCell
    {
        bool Enabled { get; set; }
    }
}
