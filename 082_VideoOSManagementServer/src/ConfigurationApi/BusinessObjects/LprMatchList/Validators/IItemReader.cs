/*
 * Exposes one match-list configuration item alongside every known license plate list, plus the
 * values a validator reads from it.
 */
using VideoOS.ConfigurationAPI;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Validators
{
    internal interface IItemReader
    {
        ConfigurationItem Item {get;}
        LicensePlateList[] LicensePlateLists { get; }
        LicensePlateList ItemLicensePlateList { get;}
        /// <summary>
        /// Nullable, so an item may arrive with no id at all.
        /// </summary>
        System.Nullable<System.Guid> Id { get; }
        string Name { get; }
        string[] TriggeredEvents { get; }
        string[] CustomFields { get; }
    }
}
