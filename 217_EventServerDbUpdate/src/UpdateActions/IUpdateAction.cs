namespace EventServerDbUpdate.UpdateActions
{
    /// <summary>
    /// Event handler for update actions reporting progress notifications
    /// </summary>
    public delegate void UpdateEventHandler(object sender, UpdateEventArgs args);

    /// <summary>
    /// Interface for an update action that performs updates to the EventServer database
    /// </summary>
    public interface IUpdateAction
    {
        /// <summary>
        /// Event on which all classes implementing this interface should report progress notifications for long running actions.
        /// Can for instance be tied into an event log or similar.
        /// </summary>
        event UpdateEventHandler UpdateNotification;

        /// <summary>
        /// Performs the database update for the implemented class.
        /// All actions like UpgradingDb, AddDbUser etc. etc. are performed and reported here.
        /// </summary>
        void Update();

        /// <summary>
        /// Simple name property returning the name of the update action.
        /// This should be used when performing notifications for easier debugging.
        /// </summary>
        string Name { get; }
    }
}
