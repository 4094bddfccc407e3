/*
 * Declares combinable update options as bit flags; for example, ForcePersist | LocalUpdateHardware
 * gives 0x5.
 */
using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Tasks;

namespace VideoOS.Recorder
{
    [Flags]
    enum UpdateConfigurationDataSetOptions
    {
        None = 0x0,
        ForcePersist = 0x1,
        ReplaceHardware = 0x2,
        LocalUpdateHardware = 0x4,
    }
}
