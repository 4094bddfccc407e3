/*
 * A flags enum of .NET Framework releases with one bit per release, plus members that OR several
 * bits so that one value can test a whole family. Each member carries a Description attribute with
 * readable text, which callers can read through reflection.
 */
using System;
using System.ComponentModel;

namespace VideoOS.SoftwareManager.Core.Utils
{
    [FlagsAttribute]
    public enum DotNetVersions
    {
        [Description(".NET Framework 1.0")]
        version10OrginalExceptXP = 0x0001,

        [Description(".NET Framework 1.0 SP1")]
        version10SP1ExceptXP = 0x0002,

        [Description(".NET Framework 1.0 SP2")]
        version10SP2ExceptXP = 0x0004,

        [Description(".NET Framework 1.0 SP3")]
        version10SP3ExceptXP = 0x0008,

        /// <summary>
        /// This member has the same Description text as version10SP2ExceptXP, so the text alone
        /// does not tell the two values apart.
        /// </summary>
        [Description(".NET Framework 1.0 SP2")]
        version10SP2XP = 0x0010,

        [Description(".NET Framework 1.0 SP3")]
        version10SP3XP = 0x0020,

        /// <summary>
        /// 0x3F combines the six 1.0 bits from 0x01 to 0x20, so (v &amp; version10All) != 0 matches
        /// any 1.0 release.
        /// </summary>
        [Description(".NET Framework 1.0")]
        version10All = 0x003F,

        [Description(".NET Framework 1.1")]
        version11Original = 0x0040,

        [Description(".NET Framework 1.1 SP1")]
        version11SP1 = 0x0080,

        [Description(".NET Framework 1.1")]
        version11All = 0x00C0,

        /// <summary>
        /// 0xFF is version10All (0x3F) OR version11All (0xC0).
        /// </summary>
        [Description(".NET Framework 1.0 or 1.1")]
        version1011All = 0x00FF,

        [Description(".NET Framework 2.0")]
        version20Original = 0x0100,

        [Description(".NET Framework 2.0 SP1")]
        version20SP1 = 0x0200,

        [Description(".NET Framework 2.0 SP2")]
        version20SP2 = 0x0400,

        /// <summary>
        /// 0x700 combines the 2.0 bits 0x100, 0x200 and 0x400.
        /// </summary>
        [Description(".NET Framework 2.0")]
        version20All = 0x0700,

        [Description(".NET Framework 3.0")]
        version30Original = 0x0800,

        [Description(".NET Framework 3.0 SP1")]
        version30SP1 = 0x1000,

        [Description(".NET Framework 3.0 SP2")]
        version30SP2 = 0x2000,

        [Description(".NET Framework 3.0")]
        version30All = 0x3800,

        [Description(".NET Framework 3.5")]
        version35Original = 0x4000,

        [Description(".NET Framework 3.5 SP1")]
        version35SP1 = 0x8000,

        [Description(".NET Framework 3.5")]
        version35All = 0xC000,

        [Description(".NET Framework 4.0 Full")]
        version40FullOriginal = 0x10000,

        [Description(".NET Framework 4.0 Client")]
        version40ClientOriginal = 0x20000,

        /// <summary>
        /// 0x30000 combines the Full bit (0x10000) and the Client bit (0x20000).
        /// </summary>
        [Description(".NET Framework 4.0")]
        version40All = 0x30000,

        [Description(".NET Framework 4.0 Client")]
        version40ClientAll = 0x40000,

        [Description(".NET Framework 4.5")]
        version45 = 0x080000,

        [Description(".NET Framework 4.5.1")]
        version451 = 0x100000
    }
}
