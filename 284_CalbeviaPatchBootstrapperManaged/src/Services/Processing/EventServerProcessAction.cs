namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing
{
    /// <summary>
    /// The event server needs no detection, pre- or post-processing in the bootstrapper; its package's custom
    /// actions stop and restart what it runs.
    /// </summary>
    public class EventServerProcessAction : IProcessAction
    {
        public ProductName Product => ProductName.EventServer;

        public void DetectionProcessAction()
        {
        }

        public void PreProcessAction()
        {
        }

        public void PostProcessAction()
        {
        }
    }
}
