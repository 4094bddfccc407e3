using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Installer.Core.Observer
{
    /// <summary>
    /// The updated event handler type.
    /// </summary>
    /// <param name="subject">The observable subject.</param>
    public delegate void UpdatedEventHandler(Observable subject);

    /// <summary>
    /// This class is used to hold state for a TaskSuite
    /// </summary>
    public class TaskSuiteObserver : Observer
    {
        /// <summary>
        /// UpdatedEvent is invoked when the Subject has been updated.
        /// It is the event receiver that should implement the logic for when the Subject was updated.
        /// </summary>
        public event UpdatedEventHandler UpdatedEvent;

        /// <summary>
        /// This method is called by the Observable that the Class has subscribed to.
        /// </summary>
        /// <param name="subject">The observable.</param>
        public override void Update(Observable subject)
        {
            // With no handler subscribed the update is dropped without error.
            if (UpdatedEvent != null)
            {
                UpdatedEvent(subject);
            }
        }
    }
}
