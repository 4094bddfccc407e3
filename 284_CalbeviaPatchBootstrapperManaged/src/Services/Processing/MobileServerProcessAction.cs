/*
 * Process action for the mobile server in which detection, pre-processing and post-processing all
 * do nothing.
 */
namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing
{
    internal class MobileServerProcessAction : IProcessAction
    {
        public ProductName Product => ProductName.MobileServer;

        public void DetectionProcessAction()
        {
        }

        public void PostProcessAction()
        {
        }

        public void PreProcessAction()
        {
        }
    }
}
