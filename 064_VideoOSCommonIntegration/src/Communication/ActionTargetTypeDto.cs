/*
 * Kind of target an action addresses; Unspecified, at 0, is the default.
 */
namespace VideoOS.Common.Integration.Communication
{
    using System;
    [Serializable]
    public enum ActionTargetTypeDto
    {
        Unspecified,
        Device,
        DRARIVEL
    }
}
