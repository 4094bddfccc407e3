using VideoOS.UI.Common.WPF.Annotations;
using System.ComponentModel;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Implemented by <see cref="WorkspaceToolbarItemToggleDrarivelPlugin"/>.
    /// </summary>
    public interface IToolbarItemDrarivelPlugin
    {
        void UpdateState();
    }
}
