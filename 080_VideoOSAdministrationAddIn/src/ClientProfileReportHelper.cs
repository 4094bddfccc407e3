/*
 * Turns a smart client profile into report data: one section entry per licensed section of the
 * client profile specification, each listing its settings as display rows, plus a map from view
 * group display names to the display names of the view layouts the profile leaves enabled. The
 * settings path fills generic UI setting controls from the profile and reads their display text
 * back. The view path reads disabled layout ids from the profile's settings XML, then walks the
 * management server's view groups and drops those layouts. Display names come from resources first
 * and fall back to stored names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Common.SharedComponent;
using VideoOS.Common.SharedComponent.ClientProfile;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Provides various helper methods for reporting client profile settings.
    /// </summary>
    public static class ClientProfileReportHelper
    {
        /// <summary>
        /// Get client profile report entries from <see cref="SmartClientProfile"/> instance.
        /// </summary>
        /// <param name="clientProfile">The client profile to get settings from.</param>
        public static List<ClientProfileSectionReportEntry> GetClientProfileReportEntries(SmartClientProfile clientProfile)
        {
            // A null profile yields null rather than an empty list, so callers must check for
            // null.
            if (clientProfile == null) return null;

            //get standard client profile setting controls
            Dictionary<string, ClientProfileUISetting> clientProfileSettingControls = null;
            var clientProfileSectionReportEntries = new List<ClientProfileSectionReportEntry>();
            var clientProfileSpecification = new ClientProfileSpecification();
            // Sections are reported in the order the specification lists them, and only sections
            // that pass the license check add an entry.
            foreach (var clientProfileSectionSpecification in clientProfileSpecification.Sections)
            {
                // check if section is licensed, if not just ignore it
                if (!(string.IsNullOrEmpty(clientProfileSectionSpecification.Feature) || StaticApp.App.FeatureManager.IsFeatureLicensed(clientProfileSectionSpecification.Feature))) continue;

                clientProfileSettingControls = DefaultClientProfileUISettings.GenericUISettings(clientProfileSectionSpecification);
                // Controls must be populated from the profile before conversion, because each
                // report entry copies whatever display text its control holds at that moment.
                ClientProfileDataGridHelper.PopulateUISettings(clientProfile, clientProfileSettingControls);
                var reportEntries = GetReportSettingsEntries(clientProfileSettingControls.Values.ToArray());
                clientProfileSectionReportEntries.Add(new ClientProfileSectionReportEntry(clientProfileSectionSpecification.LocalizedName, reportEntries));
            }

            return clientProfileSectionReportEntries;
        }

        /// <summary>
        /// Get enabled/non-protected views for specific client profile.
        /// </summary>
        /// <param name="clientProfile">Client profile to get enabled/unprotected views from.</param>
        /// <param name="vmoClient">VMO client</param>
        public static Dictionary<string, List<string>> GetClientProfileReportEnabledViewLayouts(SmartClientProfile clientProfile, VmoClient vmoClient)
        {
            // The VMO client is checked first, so a null client throws even when the profile is
            // also null.
            if (vmoClient == null) throw new ArgumentNullException(nameof(vmoClient));
            if (clientProfile == null) return null;

            var viewItemInfoByViewName = new Dictionary<string, List<string>>();
            
            //reading XML configuration
            var disabledViewLayoutsId = OptionId.ViewsLayoutsDisabledString.ToString();
            ClientProfileSetting disabledLayouts = null;
            var clientProfileSettings = ClientProfileSettings.GetFromXml(clientProfile.SettingsXml);

            var disabledViewLayoutIds = new List<Guid>();
            // If GetFromXml returns null or the disabled-layouts setting is absent, the id list
            // stays empty and every layout counts as enabled.
            if (clientProfileSettings != null && clientProfileSettings.TryGetValue(disabledViewLayoutsId, out disabledLayouts))
            {
                // The value is a semicolon-separated list of GUIDs; parts that fail to parse, such
                // as the empty part after a trailing ";", are skipped rather than raising an
                // error.
                foreach (var guidString in disabledLayouts.Value.Split(';'))
                {
                    if(Guid.TryParse(guidString, out var guid))
                        disabledViewLayoutIds.Add(guid);
                }
            }

            //getting views from VMO and sorting them
            var viewLayoutGroups = new List<ViewLayoutGroup>();
            // Groups are copied into a list so they can be sorted without touching the server's
            // collection.
            foreach (var group in vmoClient.ManagementServer.ViewLayoutGroups)
            {
                viewLayoutGroups.Add(group);
            }

            // Groups are ordered by an alphanumeric comparison of their stored names, not their
            // display names.
            viewLayoutGroups.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));
            foreach (var group in viewLayoutGroups)
            {
                var viewLayouts = new List<ViewLayout>();
                foreach (var viewLayout in group.ViewLayouts)
                {
                    // A layout is kept unless its id appears in the disabled list.
                    if (!disabledViewLayoutIds.Contains(viewLayout.Id))
                        viewLayouts.Add(viewLayout);
                }

                // Layouts sort by number of view items and then by name, so a layout with 1 item
                // comes before one with 4 whatever their names.
                viewLayouts.Sort(new ViewLayoutComparer());

                // Groups whose layouts are all disabled, or that have none, are left out of the
                // map entirely.
                if (viewLayouts.Count > 0)
                {
                    var viewLayoutNames = new List<string>();
                    foreach (var viewLayout in viewLayouts)
                    {
                        viewLayoutNames.Add(GetViewLayoutDisplayName(viewLayout));
                    }
                    // Dictionary.Add throws if two groups resolve to the same display name.
                    viewItemInfoByViewName.Add(GetViewLayoutDisplayName(group), viewLayoutNames);
                }
            }

            return viewItemInfoByViewName;
        }

        /// <summary>
        /// Orders view layouts by how many view items their definition XML yields, breaking ties by
        /// name; each comparison builds view data for both layouts again.
        /// </summary>
        private class ViewLayoutComparer : IComparer<ViewLayout>
        {
            int IComparer<ViewLayout>.Compare(ViewLayout x, ViewLayout y)
            {
                if (x == null) throw new ArgumentNullException(nameof(x));
                if (y == null) throw new ArgumentNullException(nameof(y));

                var xViewInfoCount = ViewHandling.CreateViewDataFromViewLayout(x.DefinitionXml, x.Name).ViewItemsInfo.Count;

                var yViewInfoCount = ViewHandling.CreateViewDataFromViewLayout(y.DefinitionXml, y.Name).ViewItemsInfo.Count;

                var toReturn = xViewInfoCount.CompareTo(yViewInfoCount);

                // Equal counts, say 4 and 4, fall back to an alphanumeric comparison of stored
                // names.
                if (toReturn == 0)
                    toReturn = AlphanumericComparatorFast.CompareStrings(x.Name, y.Name);

                return toReturn;
            }
        }

        /// <summary>
        /// Gets view layouts display name. Returns name from resources if any, else internal name.
        /// </summary>
        public static string GetViewLayoutDisplayName(ViewLayout layout)
        {
            if(layout == null) throw new ArgumentNullException(nameof(layout));

            // The resource lookup is keyed by layout id; a null or empty result falls back to the
            // stored layout name.
            var name = ViewLayoutResourceHelper.GetViewLayoutDisplayName(layout.Id);
            return string.IsNullOrEmpty(name) ? layout.Name : name;
        }
        /// <summary>
        /// Gets view groups display name. Returns name from resources if any, else internal name.
        /// </summary>
        public static string GetViewLayoutDisplayName(ViewLayoutGroup group)
        {
            if (group == null) throw new ArgumentNullException(nameof(group));

            // Same lookup and fallback as the layout overload, keyed by the group id.
            var name = ViewLayoutResourceHelper.GetViewLayoutDisplayName(group.Id);
            return string.IsNullOrEmpty(name) ? group.Name : name;
        }

        /// <summary>
        /// Builds one report entry per UI setting in array order, separators included; the entry
        /// constructor throws on a null element.
        /// </summary>
        static List<ClientProfileSettingReportEntry> GetReportSettingsEntries(ClientProfileUISetting[] uiSettings)
        {
            var reportEntries = new List<ClientProfileSettingReportEntry>();
            foreach (var uiSetting in uiSettings)
            {
                reportEntries.Add(new ClientProfileSettingReportEntry(uiSetting));
            }
            return reportEntries;
        }
    }
}
