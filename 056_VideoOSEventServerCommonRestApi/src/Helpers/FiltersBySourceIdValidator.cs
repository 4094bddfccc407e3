/*
 * Checks and converts source and event-type filters given as text. The validator resolves each id
 * through the IRestResourceConverter taken from the validation context's services.
 * GetFilterBySourceId turns a FiltersBy<string> into a FiltersBy<Guid> through that converter's
 * FQID, and GetFilterByType does so by parsing each text as a Guid. All of them accept a single
 * string or an enumerable of values per operator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.RestResources;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    public class FiltersBySourceIdValidator : ValidationAttribute {
        /// <summary>
        /// Recursive: a string must resolve to a non-null FQID, and an enumerable passes only when
        /// every element does, so nested lists are checked too. The string case comes first because
        /// a string is itself IEnumerable. Any other type fails.
        /// </summary>
        static bool ValidateSource(object sourceId, IRestResourceConverter restResourceConverter) {
            switch(sourceId) {
                case string single:
                    return restResourceConverter.GetFQID(single) != null;
                case IEnumerable enumerable:
                    foreach (var x in enumerable) {
                        if (!ValidateSource(x, restResourceConverter))
                            return false;
                    }
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A missing filter is valid; else every value of every operator must resolve to an item,
        /// through the converter of the request's services.
        /// </summary>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext) {
            if (value == null)
                return ValidationResult.Success;

            // The converter is fetched from the services of the request being validated. The value
            // must also be a FiltersBy<string> for the check to pass.
            var restResourceConverter = (IRestResourceConverter)validationContext.GetService(typeof(IRestResourceConverter));
            return value is FiltersBy<string> filters && filters.All(filter => ValidateSource(filter.Value, restResourceConverter))
                ? ValidationResult.Success
                : new ValidationResult(FormatErrorMessage(validationContext.DisplayName));
        }

        /// <summary>
        /// Unresolved ids are dropped, not reported. A single unresolved id leaves its operator out
        /// of the result, and unresolved list items are skipped, which can leave an empty list.
        /// Null input returns null.
        /// </summary>
        public static FiltersBy<System.Guid> GetFilterBySourceId(IRestResourceConverter restResourceConverter, FiltersBy<string> filtersByStr) {
            if (filtersByStr == null)
                return null;
            

            var filtersBy = new FiltersBy<System.Guid>();
            foreach (var pair in filtersByStr) {
                switch (pair.Value) {
                    case string v: {
                        var fqid = restResourceConverter.GetFQID(v);
                        if (fqid != null)
                            filtersBy.Add(pair.Key, fqid.ObjectId);
                        }
                        break;
                    case IEnumerable ve: {
                        var lst = new List<System.Guid>();

                        foreach (var x in ve) {
                            // List items are turned into text with ToString before the lookup.
                            var fqid = restResourceConverter.GetFQID(x.ToString());
                            if (fqid != null)
                                lst.Add(fqid.ObjectId);
                        }
                        filtersBy.Add(pair.Key, lst);
                        }
                        break;
                    default:
                        throw new FormatException($"Value {pair.Value} is not a valid source.");
                }
            }

            return filtersBy;
        }

        /// <summary>
        /// Unlike the source version, any value that is not Guid text throws FormatException,
        /// whether single or in a list. Null input returns null.
        /// </summary>
        public static FiltersBy<System.Guid> GetFilterByType(FiltersBy<string> filtersByStr) {
            if (filtersByStr == null)
                return null;

            var filtersBy = new FiltersBy<System.Guid>();
            foreach (var pair in filtersByStr) {
                switch (pair.Value) {
                    case string v: {
                        if (System.Guid.TryParse(v, out var guid))
                            filtersBy.Add(pair.Key, guid);
                        else {
                            throw new FormatException("Value "+ v + " is not a valid event type identifier.");
                        }
                        break;
                    }
                    case IEnumerable ve: {
                        var lst = new List<System.Guid>();

                        foreach (var x in ve) {
                            var strVal = x.ToString();
                            if (System.Guid.TryParse(strVal, out var guid))
                                lst.Add(guid);
                            else {
                                throw new FormatException($"Value {x} is not a valid event type identifier.");
                            }
                        }
                        filtersBy.Add(pair.Key, lst);
                        break;
                    }
                    default:
                        throw new FormatException($"Value {pair.Value} is not a valid event type identifier.");
                }
            }

            return filtersBy;
        }
    }
}
