/*
 * Two fixed group ids, internal to the assembly and created once when the class initializes.
 */
using System;

namespace VideoOS.UI.Common.WPF.Dashboard.Types
{
    public class WellKnownGroupIds
    {
        static internal readonly Guid AllCameras = new Guid("0E1B0AD3-F67C-4D5F-B792-4BD6C3CF52F8");
        static internal readonly Guid AllServers = new Guid("4D14ADA2-BCC3-4EBA-B04A-DCA8D2FDDE98");
    }
}
