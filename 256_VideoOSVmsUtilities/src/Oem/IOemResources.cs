namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>
    /// References to all the Resources processes
    /// </summary>
    public interface IOemResources
    {
        /// <summary>App process resources</summary>
        IAppResources App { get; }

        /// <summary>Server process resources</summary>
        IServerResources Server { get; }

        /// <summary>Recorder process resources</summary>
        IRecorderResources Recorder { get; }

        /// <summary>Manager process resources</summary>
        IManagerResources Manager { get; }
    }
}
