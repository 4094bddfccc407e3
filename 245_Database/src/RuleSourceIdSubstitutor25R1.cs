/*
 * Rewrites stored rule XML so that event rules for the management server failover node started
 * event use the any-source ID instead of the server ID as their source. Both public methods parse
 * the string anew and run the same query, so AnySourceIdsToSubstitute can be called first to skip
 * a needless rewrite.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Definition = VideoOS.Common.Integration.Definition;
using VideoOS.Rules.Interfaces;

public static class RuleSourceIdSubstitutor25R1
{
    static Guid serverGuid = SourceGuid.Server;
    static Guid failoverServerStartedGuid = Definition.BuiltInEventTypes.EventIDs.ManagementServerFailoverNodeStarted;
    static Guid anySource = SourceGuid.AnySource;

    /// <summary>
    /// A SourceId qualifies only if its text equals the server GUID ignoring case, and its
    /// great-grandparent is a RuleType whose first attribute is Event and which holds the
    /// failover-started EventType somewhere below it.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<XElement> SourcesToSubstitute(XDocument doc) => from n in doc.Descendants()
        where n.Name.LocalName == "SourceId" && n.Value.ToLower() == serverGuid.ToString().ToLower()
        let e = n
        where e.Parent?.Parent?.Parent != null
              && e.Parent.Parent.Parent.Name.LocalName == "RuleType"
              && e.Parent.Parent.Parent.Attributes().First().Value == "Event"
              && e.Parent.Parent.Parent.Descendants().Any(d => d.Name.LocalName == "EventType"
              && d.Value.ToLower() == failoverServerStartedGuid.ToString().ToLower())
        select e;

    public static bool AnySourceIdsToSubstitute(string xml)
    {
        var doc = XDocument.Parse(xml);
        return SourcesToSubstitute(doc).Any();
    }

    public static string SubstituteSourceIds(string xml, bool formatOutput = false)
    {
        XDocument doc = XDocument.Parse(xml);
        foreach (var sourceId in SourcesToSubstitute(doc))
        {
            sourceId.Value = anySource.ToString().ToLower();
        }
        return formatOutput ? doc.ToString() : doc.ToString(SaveOptions.DisableFormatting);
    }

}
