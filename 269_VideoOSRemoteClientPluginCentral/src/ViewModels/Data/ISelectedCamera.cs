using System;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
    /// <summary>
    /// What SelectedCamera offers to the classes that take it through this interface.
    /// </summary>
    public interface ISelectedCamera
    {
        string CameraName { get; set; }
        Guid Id { get; set; }
    }
}
