/*
 * Maps investigation states to localized display text. The dictionary is built on first use and
 * then reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Investigations
{
    public static class InvestigationStatesStrings
    {
        private static Dictionary<InvestigationState, string> _mapping;

        public static Dictionary<InvestigationState, string> GetMapping()
        {
            // Built on the first call and kept, so later callers get the same instance.
            return _mapping ?? (_mapping = CreateMapping());
        }

        /// <summary>
        /// A new dictionary on every access, with keys boxed as Enum for code that handles several
        /// enum types generically.
        /// </summary>
        public static Dictionary<Enum, string> MappingEnum => GetMapping().ToDictionary<KeyValuePair<InvestigationState, string>, Enum, string>(pair => pair.Key, pair => pair.Value);

        /// <summary>
        /// Public, so callers can also get a fresh, independent copy of the mapping.
        /// </summary>
        public static Dictionary<InvestigationState, string> CreateMapping()
        {
            return new Dictionary<InvestigationState, string>
            {
                {InvestigationState.InProgress, Resources.InvestigationStatesStrings_InProgress},
                {InvestigationState.Completed, Resources.InvestigationStatesStrings_Completed},
                {InvestigationState.Old, Resources.InvestigationStatesStrings_OldExport},
                {InvestigationState.Error, Resources.InvestigationStatesStrings_Error}
            };
        }

        public static string GetString(InvestigationState state)
        {
            var mapping = GetMapping();
            // A state with no entry yields an empty string rather than an exception.
            if (mapping.ContainsKey(state))
            {
                return mapping[state];
            }

            return "";
        }
    }
}
