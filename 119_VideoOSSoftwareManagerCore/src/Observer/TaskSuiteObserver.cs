/*
 * Forwards each notification from an Observable to UpdatedEvent handlers, passing the subject
 * along; does nothing when no handler is attached.
 */
namespace VideoOS.SoftwareManager.Core.Observer
{
    public class TaskSuiteObserver : Observer
    {
        public event UpdatedEventHandler UpdatedEvent;
        public override void Update(Observable subject)
        {
            if (UpdatedEvent != null) UpdatedEvent(subject);
        }
    }
}
