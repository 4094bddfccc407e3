/*
 * Converts between a sequence of server GUIDs and rule source XML through an IRuleXmlHelper. By
 * default that helper is RuleXmlHelper2, and the internal constructor can replace it. Only the
 * source list carries data: parsing ignores the group list, and writing always emits an empty
 * group list.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Services;

namespace VideoOS.Administration.AddIn
{
    internal class ServerPickerXmlConverter : IServerPickerXmlConverter
    {
        private IRuleXmlHelper _ruleXmlHelper;

        public ServerPickerXmlConverter() : this(new RuleXmlHelper2()) { }

        internal ServerPickerXmlConverter(IRuleXmlHelper ruleXmlHelper)
        {
            _ruleXmlHelper = ruleXmlHelper;
        }

        public void ConvertFromXml(string xml, out IEnumerable<Guid> singleItems)
        {
            var singleitemList = new List<Guid>();

            // Entries that fail Guid.TryParse are dropped, so a list of "x" plus one valid GUID
            // yields one GUID.
            var sources = _ruleXmlHelper.SourceXmlToLists(xml).SourceList;
            foreach (var source in sources)
            {
                Guid parsedGuid;
                if (Guid.TryParse(source, out parsedGuid))
                {
                    singleitemList.Add(parsedGuid);
                }
            }
            singleItems = singleitemList;
        }

        public string ConvertToXml(IEnumerable<Guid> singleItems)
        {
            var filteredSingleItems = new List<string>();
            var groupItems = new List<string>();

            foreach (var singleItem in singleItems)
            {
                filteredSingleItems.Add(singleItem.ToString());
            }

            var sourceHelper = new SourcesHelper();

            sourceHelper.SourceList = filteredSingleItems.ToArray();
            // The group list is set to an empty array rather than left unset, so the XML always
            // carries both lists.
            sourceHelper.GroupList = groupItems.ToArray();

            return _ruleXmlHelper.SourceListToXml(sourceHelper);
        }
    }
}
