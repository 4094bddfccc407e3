/*
 * Maps investigation save statuses to localized text, built on first use and cached. GetStringExt
 * also adds save progress while saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Investigations
{
    public static class InvestigationStatusStrings
    {
        private static Dictionary<InvestigationSatus, string> _mapping;

        /// <summary>
        /// Created on first access and then shared by Mapping, MappingEnum and GetString.
        /// </summary>
        public static Dictionary<InvestigationSatus, string> Mapping => _mapping ?? (_mapping = CreateMapping());

        /// <summary>
        /// Rebuilt on each access, with keys boxed as Enum for generic enum handling.
        /// </summary>
        public static Dictionary<Enum, string> MappingEnum => Mapping.ToDictionary<KeyValuePair<InvestigationSatus, string>, Enum, string>(pair => pair.Key, pair => pair.Value);

        public static Dictionary<InvestigationSatus, string> CreateMapping()
        {
            return new Dictionary<InvestigationSatus, string>
            {
                {InvestigationSatus.Initial, Resources.InvestigationStatusStrings_NotSaved},
                {InvestigationSatus.Saved, Resources.InvestigationStatusStrings_Saved},
                {InvestigationSatus.Saving, Resources.InvestigationStatusStrings_Saving}
            };
        }

        public static string GetString(InvestigationSatus status)
        {
            // A status with no entry gives an empty string.
            if (Mapping.ContainsKey(status))
            {
                return Mapping[status];
            }

            return "";
        }

        public static string GetStringExt(InvestigationSatus status, int statusProgress)
        {
            var res = GetString(status);
            // Only Saving shows progress: Saving with 40 gives the saving text followed by "...
            // (40%)". Other statuses ignore statusProgress.
            if (status == InvestigationSatus.Saving)
            {
                res = new StringBuilder(res).Append("... (").Append(statusProgress).Append("%)").ToString();
            }

            return res;
        }
    }
}
