using System;
using System.Collections.Generic;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// IRecordersRequiringLicenseUpdateDictionary: the license data to send to each recorder (by id) that needs a license update.
    /// </summary>
    public interface IRecordersRequiringLicenseUpdateDictionary : IDictionary<Guid, byte[]>
    {
    }
}
