using VideoOS.Platform;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Logger;
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Update even delegate
    /// </summary>
    public delegate void LinesUpdateHandler<T>(object sender, T args);
    /// <summary>
    /// Notify server status delegate
    /// </summary>
    public delegate void StatusChangedHandler(object sender, ServerStatusArgs args);

    /// <summary>
    /// Interface for server controllers, deal with lines
    /// </summary>
    public interface IServerController<TItem, I> where TItem : ObservableItem
    {
        /// <summary>
        /// Server ID of the server it connect to
        /// </summary>
        ServerId ServerID { get; }
        IAuditLogger AuditLogger { get; }

        bool Running { get; }

        bool ImmediateFetch { get; set; }

        /// <summary>
        /// prepare the controller
        /// </summary>
        void Init();
        /// <summary>
        /// release the controller
        /// </summary>
        void Close();

        /// <summary>
        /// These are separate from Init and Close, and the interface itself enforces no order
        /// between them.
        /// </summary>
        void StartServer();
        void StopServer();
        event LinesUpdateHandler<LineUpdateArgs<TItem, I>> LinesUpdateEvent;
        event StatusChangedHandler StatusChangedEvent;
    }
}
