namespace VideoOS.SoftwareManager.Core.Observer
{
    // Interface for a class that will monitor changes on another class that is Observable
    public abstract class Observer
    {
        // Callback for Observable to notify Observers of changes
        public abstract void Update(Observable subject);
    }
}
