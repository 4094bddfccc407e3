namespace VideoOS.SoftwareManager.Core.Observer
{
    // Define a delegate type for updated events.
    public delegate void UpdatedEventHandler(Observable subject);
}
