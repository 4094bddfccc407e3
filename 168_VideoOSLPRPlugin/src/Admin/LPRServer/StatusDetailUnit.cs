/*
 * Units in which a status detail value can be expressed, including none.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.LPR.Plugin.Admin.LPRServer
{
    public enum StatusDetailUnit
    {
        None, Bytes, Percent, BitsPerSecond, BytesPerSecond
    }
}
