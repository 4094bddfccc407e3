namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing
{
    /// <summary>
    /// The Management Client needs no detection, pre- or post-processing in the bootstrapper; its package's custom
    /// actions stop and restart what it runs.
    /// </summary>
    public class ManagementClientProcessAction : IProcessAction
    {
        public ProductName Product => ProductName.ManagementClient;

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
