/*
 * Mask settings that can be compared for equality and duplicated through Clone.
 */
using System;

namespace VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage
{
    public interface IMaskSettings : IEquatable<IMaskSettings>
    {
        IMaskSettings Clone();
    }
}
