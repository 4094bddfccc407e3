/*
 * Describes a localizable entry as a required key plus optional parameters and nested child
 * entries, forming a tree of wrappers. Null parameter or child lists become empty sequences, so
 * callers can enumerate both without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.IM.Common.GlobalDefinitions.Localization
{
    public sealed class LocalizableDescriptionWrapper
    {
        public string Key { get; }
        public IEnumerable<LocalizableDescriptionParameter> Parameters { get; }
        public IEnumerable<LocalizableDescriptionWrapper> ChildEntries { get; }

        public LocalizableDescriptionWrapper(string key, IEnumerable<LocalizableDescriptionParameter> parameters =  null, IEnumerable<LocalizableDescriptionWrapper> childEntries = null)
        {
            Key = key ?? throw new ArgumentNullException(nameof(key));
            Parameters = parameters ?? Enumerable.Empty<LocalizableDescriptionParameter>();
            ChildEntries = childEntries ?? Enumerable.Empty<LocalizableDescriptionWrapper>();
        }

        public override string ToString()
        {
            // Prints the key and the two counts, e.g. "Title - 2 - 0" for a two-item parameter
            // list and no children. A sequence that is not an ICollection prints 0 and is not
            // enumerated.
            return $"{Key} - {(Parameters as ICollection<LocalizableDescriptionParameter>)?.Count ?? 0} - {(ChildEntries as ICollection<LocalizableDescriptionWrapper>)?.Count ?? 0}" ;
        }
    }
}
