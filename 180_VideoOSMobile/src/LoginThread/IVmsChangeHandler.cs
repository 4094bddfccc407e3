using VideoOS.Mobile.Utilities;
using VideoOS.Platform.Messaging;

namespace VideoOS.Mobile.LoginThread
{
    /// <summary>
    /// Unchanged is the first member, value 0, so an unset status means no change.
    /// </summary>
    public enum ItemStatus
    {
        Unchanged,
        Changed
    }
    /// <summary>
    /// Handles one PRIBEZO message type. The event handlers registered in Initialize are kept in
    /// EventHandlers so that Denitialize can remove exactly those handlers.
    /// </summary>
    public interface IVmsChangeHandler
    {
        /// <summary>
        /// Storage of event handler. The reason the event handler are stored is that they will be unregistered when the Denitialize functions is called.
        /// </summary>
        IItemManagerAddRemove<object, System.EventHandler> EventHandlers { get; }

        /// <summary>
        /// Returns the PRIBEZO Message ID that this handler handle.
        /// </summary>
        string MessageId { get; }

        /// <summary>
        /// Initialize the handler. Here the singleton instance of the handler is retrieved and the event handlers are registered (using the EventHandlers storage).
        /// </summary>
        void Initialize();

        /// <summary>
        /// Removes all localies stored event handlers.
        /// </summary>
        void Denitialize();

        /// <summary>
        /// Processing the incomming change (uses a ChangeSink) and updated the saved configuration with a 'ready' to use configuration (See IConfigurationBase).
        /// </summary>
        void Process();
    }
}
