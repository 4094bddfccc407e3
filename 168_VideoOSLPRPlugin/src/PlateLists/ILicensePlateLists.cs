/*
 * Synchronous management of the plate lists themselves: adding, deleting, enumerating, and
 * modifying name, property definitions and trigger events. Both the admin-side and database-backed
 * managers fill this role.
 */
using System;
using VideoOS.Platform;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.PlateLists
{
    public interface ILicensePlateLists
    {
        bool AddLicensePlateList(Guid id, string name);
        bool DeleteLicensePlateList(Guid id);
        bool ModifyLicensePlateList(Guid id, string name, LicensePlatePropertyDefinition[] propertyDefinitions, FQID[] triggerEvents);
        LicensePlateList[] GetLicensePlateLists();
    }
}
