/*
 * Process action for the 64-bit smart client that does nothing at detection, pre-processing or
 * post-processing; it only fills that product's entry in ProcessActions.
 */
namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing
{
    public class SmartClientProcessAction : IProcessAction
    {
        public ProductName Product => ProductName.SmartClientX64;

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
