namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Diffgram kind of a server task: the row state of a configuration change, or the batch operation of a configuration manager update.
    /// </summary>
    [Serializable]
    public enum ServerTaskDiffGramTypeDto
    {
        Unchanged,
        Added,
        Changed,
        Add,
        Delete,
        BatchUpdate,
    }
}
