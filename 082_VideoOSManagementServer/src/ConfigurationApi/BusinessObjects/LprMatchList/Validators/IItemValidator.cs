/*
 * Validates match-list items read through IItemReader and builds the OK result; the
 * ItemReaderFactory delegate creates that reader from an item and the current lists.
 */
using VideoOS.ConfigurationAPI;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Validators
{
    internal interface IItemValidator
    {
        string[] ValidEventItemTypes { get; }

        ValidateResult Validate(IItemReader item, ConfigurationItemPath path);

        /// <summary>
        /// Returns nothing, so a name clash can surface only as an exception or a side effect.
        /// </summary>
        void ValidateUniqueName(System.Guid itemId, string name, LicensePlateList[] licensePlateLists);

        ValidateResult CreateOkResult(ConfigurationItem item);
    }

    internal delegate IItemReader ItemReaderFactory(
        ConfigurationItem item,
        LicensePlateList[] licensePlateLists);

}
