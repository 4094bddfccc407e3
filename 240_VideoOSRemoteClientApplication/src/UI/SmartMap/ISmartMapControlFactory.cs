using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.UI.SmartMap
{
    /// <summary>
    /// Creates the smart map control for a workroom (the search's map preview shows it); CanCreate is false where no
    /// smart map is available. The smart map plug-in registers its factory under this interface.
    /// </summary>
    public interface ISmartMapControlFactory
    {
        bool CanCreate { get; }

        ISmartMapControl Create(IWorkroom workroom);
    }
}
