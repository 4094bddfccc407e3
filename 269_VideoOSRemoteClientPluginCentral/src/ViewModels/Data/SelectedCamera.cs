using System;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

/// <summary>
/// A camera selected by the user.
/// </summary>
public class SelectedCamera : ViewModelBase, ISelectedCamera
{
    private Guid _id;
    private string _cameraName;
    public string CameraName
    {
        get => _cameraName;
        set => SetProperty(ref _cameraName, value);
    }

    public Guid Id
    {
        get => _id;
        set => SetProperty(ref _id, value);
    }

    /// <summary>
    /// Initializing a new selected camera.
    /// </summary>
    /// <param name="id">Unique id of the camera.</param>
    /// <param name="cameraName">Name of the camera.</param>
    public SelectedCamera(Guid id, string cameraName)
    {
        _id = id;
        _cameraName = cameraName;
    }
}
