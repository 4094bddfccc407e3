/*
 * Checks a match list item read by ItemReader before it is stored, returning a ValidateResult
 * instead of throwing for rule failures. Validate runs the checks in a fixed order inside one
 * wrapper. Each check reports failure by throwing an ArgumentException through Throw, and the
 * wrapper turns that into a failed result tied to the item's properties. Trigger event entries are
 * checked by the injected common validator, and name uniqueness is also public so a name can be
 * checked on its own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Management.Server.ConfigurationApi.Validators;
using VideoOS.Utilities.Validation;

// ReSharper disable SuggestBaseTypeForParameter

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Validators
{
    internal class ItemValidator : IItemValidator
    {
        private readonly ICommonValidator _commonValidator;

        public ItemValidator(ICommonValidator commonValidator)
        {
            _commonValidator = commonValidator;
        }

        public ValidateResult Validate(IItemReader item, ConfigurationItemPath path)
        {
            item.NullCheck();
            path.NullCheck();
            // The order matters. ValidateItemName reads item.Id.Value, which works only because
            // ValidateItemIdAndPath has already thrown when Id has no value, and the first failing
            // check stops the rest.
            return Validate(item, () =>
            {
                ValidateCommon(item);
                ValidateItemType(item);
                ValidateItemIdAndPath(item, path);
                ValidateItemName(item);
                ValidateTriggeredEvents(item);
                ValidateCustomFields(item);
            });
        }

        public void ValidateUniqueName(Guid itemId, string name, LicensePlateList[] licensePlateLists)
        {
            name.NullCheck();
            licensePlateLists.NullCheck();
            // Names are compared after trimming and upper-casing with the invariant culture, and
            // the item's own entry is skipped. So a list renamed to " plates " clashes with
            // another list called "PLATES", but not with itself.
            var list = licensePlateLists.FirstOrDefault(s => s.Id != itemId && s.Name.Trim().ToUpperInvariant() == name.Trim().ToUpperInvariant());
            if (list != null)
            {
                Throw("Item name is duplicated for item with id: {0}; Another item with such name has id: {1}", itemId, list.Id);
            }
        }

        public ValidateResult CreateOkResult(ConfigurationItem item)
        {
            item.NullCheck();
            return new ValidateResult
            {
                ValidatedOk = true,
                ResultItem = item
            };
        }

        /// <summary>
        /// A new array is returned on each read; these are the item types allowed in a trigger
        /// event entry.
        /// </summary>
        public string[] ValidEventItemTypes => new[] { "Output", "TriggerEvent" };

        private ValidateResult Validate(IItemReader item, Action action)
        {
            try
            {
                action();
                return CreateOkResult(item.Item);
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is turned into a result. If ErrorHelper gives no result,
                // the exception is rethrown unchanged, and other exception types propagate.
                var validateResult = ErrorHelper.CreateValidateResult(ex, item.Item.Properties);
                if (validateResult != null)
                {
                    validateResult.ResultItem = item.Item;
                    return validateResult;
                }
                throw;
            }
        }

        private static void ValidateCommon(IItemReader item)
        {
            if (item.LicensePlateLists == null)
            {
                Throw("Failed to obtain license plate match lists");
            }
        }

        private static void ValidateItemType(IItemReader item)
        {
            if (item.Item.ItemType != "LprMatchList")
            {
                Throw("Item type should be {0}", "LprMatchList");
            }
        }

        private static void ValidateItemIdAndPath(IItemReader item, ConfigurationItemPath path)
        {
            if (!item.Id.HasValue)
            {
                ThrowPropertyNotSet(item, "Id");
            }
            if (path.IsFolder)
            {
                Throw("Item path cannot be a folder");
            }
            // The comparison ignores case, so an upper-case GUID in the path matches the item's
            // Id, whose default ToString form is lower-case.
            if (path.Id.ToUpperInvariant() != item.Id.ToString().ToUpperInvariant())
            {
                Throw("Path id does not match item id: {0}", item.Id);
            }
            if (item.ItemLicensePlateList == null)
            {
                Throw("Cannot find a match list with such id: {0}", item.Id);
            }
        }

        private void ValidateItemName(IItemReader item)
        {
            if (string.IsNullOrEmpty(item.Name))
            {
                ThrowPropertyNotSet(item, "Name");
            }
            ValidateUniqueName(item.Id.Value, item.Name, item.LicensePlateLists);
        }

        private void ValidateTriggeredEvents(IItemReader item)
        {
            if (item.TriggeredEvents == null)
            {
                ThrowPropertyNotSet(item, "TriggerEventList");
            }

            // Each entry is validated separately, so an empty array passes, and a new HashSet of
            // the allowed types is built for every entry.
            foreach (var entry in item.TriggeredEvents)
            {
                _commonValidator.ValidateItemListPath(entry, new HashSet<string>(ValidEventItemTypes), "TriggerEventList");
            }
        }

        private static void ValidateCustomFields(IItemReader item)
        {
            if (item.CustomFields == null)
            {
                ThrowPropertyNotSet(item, "CustomFields");
            }
        }

        private static void Throw(string msg, params object[] args)
        {
            var formattedMessage = string.Format(CultureInfo.InvariantCulture, msg, args);
            throw new ArgumentException(formattedMessage);
        }

        private static void ThrowPropertyNotSet(IItemReader item, string property)
        {
            // Id is written as NULL when it was never parsed, so the message is still formatted
            // for an item with no usable id.
            Throw("Item property {0} is not set for item with id: {1}", property, item.Id?.ToString() ?? "NULL");
        }
    }
}
