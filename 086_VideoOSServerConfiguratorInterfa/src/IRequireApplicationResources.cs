/*
 * Implemented by components that must be handed the application resources.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public interface IRequireApplicationResources
    {
        void SetApplicationResources(IApplicationResources applicationResources);
    }

}
