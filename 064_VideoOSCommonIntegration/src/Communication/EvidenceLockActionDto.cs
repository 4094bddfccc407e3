/*
 * Obsolete evidence-lock action taken by PerformEvidenceLockOperation: create, remove or update.
 */
namespace VideoOS.Common.Integration.Communication
{
    using System;

    [Serializable]
    [Obsolete("We need to keep class only because it is used in legacy interfaces.")]
    public enum EvidenceLockActionDto
    {
        Create,
        Remove,
        Update
    }
}
