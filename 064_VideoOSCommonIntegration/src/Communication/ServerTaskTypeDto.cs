namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Kind of a server task in transport form.
    /// </summary>
    [Serializable]
    public enum ServerTaskTypeDto
    {
        Task,
        ConfigurationChange,
        ConfigurationDiffGram,
        SecurityDiffGram,
        ConfigurationTasks,
        TaskConfigurationManagerUpdate,
        CompatibilityCheckTask,
    }
}
