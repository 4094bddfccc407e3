using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

/// <summary>
/// This interface is implemented by the content holder that supports individual digital zoom.
/// The client will need to use the controller instead of a fixed reference to the IDigitalZoomProvider
/// </summary>
public interface IIndividualDigitalZoomContentHolder
{
    /// <summary>
    /// Make this true to use the individual digital zoom controller for this contentholder. 
    /// This should reset <see cref="IDigitalZoomController.DigitalZoomProvider"/> to something that is correct.
    /// </summary>
    bool UseDigitalZoom { get; set; }

    /// <summary>
    /// True when the global digital zoom setting applies instead of the individual one.
    /// </summary>
    bool UseGlobalDigitalZoomSetting { get; }

}
