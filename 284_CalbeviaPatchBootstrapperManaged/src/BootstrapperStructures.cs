namespace Calbevia.Patch.Bootstrapper.ManagedApplication
{
    /// <summary>
    /// The products that a patch bundle updates; the bundle's ProductName variable holds one of
    /// these names.
    /// </summary>
    public enum ProductName
    {
        ManagementClient,
        RecordingServer,
        SmartClientX64,
        ManagementServer,
        EventServer,
        MobileServer
    }

    /// <summary>
    /// The outcome of a navigation node's action: go on, fail, or skip the node's view.
    /// </summary>
    public enum ActionResultState
    {
        Ok,
        Fail,
        Skip
    }
}
