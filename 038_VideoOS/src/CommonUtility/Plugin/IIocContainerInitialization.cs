namespace VideoOS.CommonUtility.Plugin
{
    /// <summary>
    /// A plug-in's part in the host's dependency container: the host loads these from its plug-in folder and calls
    /// Initialize on each before it builds the container, so that the plug-in's registrations join the host's.
    /// </summary>
    public interface IIocContainerInitialization
    {
        void Initialize();
    }
}
