using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.ClientControl.Panels
{
    /// <summary>
    /// Raised by a panel whose caption changed.
    /// </summary>
    public delegate void CentralPanelEventDelegate(ICentralPanel panel);

    /// <summary>
    /// A panel of the client that the data manager registers: it is given the environment, is
    /// activated when the server is up, receives each status content reply, and is logged out.
    /// </summary>
    public interface ICentralPanel
    {
        void SetBaseReferences(EnvContainer env);

        void ClearBaseReferences();

        void Logout();

        void statusContentHandler(StatusContentResponse scr);

        string Caption { get; }

        bool Active { set; }

        event CentralPanelEventDelegate CaptionStringChangedEvent;
    }
}
