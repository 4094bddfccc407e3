/*
 * Disposable contract for reading hardware data, either for a batch of ids or as modification
 * records for hardware changed after a given time.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    internal interface IHardwareDataComponent : System.IDisposable
    {
        IEnumerable<HardwareData> QueryHardwareByIds(Guid[] ids);
        IEnumerable<HardwareModifiedData> QueryHardwareChangedAfter(DateTime changesFrom);
    }
}
