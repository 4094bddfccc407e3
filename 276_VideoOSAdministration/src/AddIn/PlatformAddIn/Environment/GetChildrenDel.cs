using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.Administration.AddIn.PlatformAddIn.Environment
{
    /// <summary>
    /// Delegate for getting children
    /// </summary>
    /// <returns></returns>
    internal delegate List<Item> GetChildrenDel();
}
