/*
 * Works out which sources an event rule applies to for one event type. InitializeSources reads
 * SourceList and GroupList children into SourceCondition objects. A list condition returns fixed
 * ids, while a group condition expands its group ids through IGroupConfiguration each time it is
 * asked. GetSources merges all conditions into one duplicate-free array, and
 * GetSourceTargetGroupIds returns just the configured group ids. InitializeSources or the
 * SourceConditions setter must run before either of those calls.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Rule
{
    public class RuleTrigger
    {
        private Guid _eventTypeId;
        private SourceCondition[] _sourceConditions;

        public RuleTrigger(Guid eventTypeId)
        {
            _eventTypeId = eventTypeId;
        }

        /// <summary>
        /// A null node gives no conditions, so GetSources returns an empty array. Each SourceList
        /// or GroupList child becomes its own condition, and one with no ids adds nothing; any
        /// other child name throws NotImplementedException. Ids are parsed with the Guid
        /// constructor, so malformed text throws FormatException.
        /// </summary>
        public void InitializeSources(XmlNode sourcesNode, IGroupConfiguration groupConfiguration)
        {
            if (sourcesNode == null)
            {
                SourceConditions = new SourceCondition[0];
                return;
            }

            ArrayList conditions = new ArrayList();
            foreach (XmlNode root in sourcesNode.ChildNodes)
            {
                switch (root.Name)
                {
                    case "SourceList":
                        ArrayList sourceList = new ArrayList();
                        foreach (XmlNode node in root.ChildNodes)
                        {
                            // Non-element children and elements with other names are skipped
                            // silently, unlike in the outer loop.
                            if (node.NodeType != XmlNodeType.Element)
                                continue;

                            if (node.Name != "SourceId")
                                continue;

                            sourceList.Add(new Guid(node.InnerText));
                        }
                        if (sourceList.Count > 0)
                            conditions.Add(new ListSourceCondition((Guid[])sourceList.ToArray(typeof(Guid))));
                        break;
                    case "GroupList":
                        ArrayList groupList = new ArrayList();
                        foreach (XmlNode node in root.ChildNodes)
                        {
                            if (node.NodeType != XmlNodeType.Element)
                                continue;

                            if (node.Name != "GroupId")
                                continue;

                            groupList.Add(new Guid(node.InnerText));
                        }
                        if (groupList.Count > 0)
                            conditions.Add(new GroupSourceCondition((Guid[])groupList.ToArray(typeof(Guid)), groupConfiguration));
                        break;
                    default:
                        throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, "Unexpected condition node name in rule source xml. Node name: '{0}'", root.Name));
                }
            }
            SourceConditions = (SourceCondition[])conditions.ToArray(typeof (SourceCondition));
        }

        public Guid EventTypeId
        {
            get { return _eventTypeId; }
        }

        public SourceCondition[] SourceConditions
        {
            get { return _sourceConditions; }
            set { _sourceConditions = value; }
        }

        /// <summary>
        /// The HashSet collapses a source named by several conditions, for example one listed
        /// directly and also found inside a listed group; the order of the result is not defined.
        /// </summary>
        public Guid[] GetSources()
        {
            HashSet<Guid> uniqueSources = new HashSet<Guid>();
            foreach (SourceCondition condition in _sourceConditions)
            {
                foreach (Guid sourceId in condition.GetSources())
                {
	                uniqueSources.Add(sourceId);
                }
            }
            return uniqueSources.ToArray();
        }
        /// <summary>
        /// Returns the target group ids specified in this event rule, possibly empty array
        /// </summary>
        /// <returns>the target group ids for the event rule</returns>
        public Guid[] GetSourceTargetGroupIds()
        {
            // Only group conditions contribute, and ids repeated across GroupList elements stay
            // repeated.
            ArrayList groupIds = new ArrayList();
            foreach (SourceCondition condition in _sourceConditions)
            {
                GroupSourceCondition groupCondition = condition as GroupSourceCondition;
                if (groupCondition != null)
                {
                    groupIds.AddRange(groupCondition.GroupIds);
                }
            }
            return (Guid[]) groupIds.ToArray(typeof (Guid));
        }
    }

    /// <summary>
    /// Defines a condition on how to resolve which sources a certain event rule applies to.
    /// </summary>
    public abstract class SourceCondition
    {
        public abstract Guid[] GetSources();
    }

    public class ListSourceCondition : SourceCondition
    {
        private Guid[] _sourceList;

        public ListSourceCondition(Guid[] sourceList)
        {
            _sourceList = sourceList;
        }

        /// <summary>
        /// Returns the stored array itself, so changes a caller makes to it change this condition.
        /// </summary>
        public override Guid[] GetSources()
        {
            return _sourceList;
        }
    }

    public class GroupSourceCondition : SourceCondition
    {
        private Guid[] groupList;
        private IGroupConfiguration groupConfiguration;
        public GroupSourceCondition(Guid[] groupList, IGroupConfiguration groupConfiguration)
        {
            this.groupList = groupList;
            this.groupConfiguration = groupConfiguration;
        }

        public Guid[] GroupIds
        {
            get { return groupList; }
        }

        /// <summary>
        /// Resolved on every call, so the result follows the current group configuration. A member
        /// found in two groups appears twice here and is merged only by RuleTrigger.GetSources.
        /// </summary>
        public override Guid[] GetSources()
        {
            ArrayList sourceList = new ArrayList();
            foreach (Guid groupId in groupList)
            {
                sourceList.AddRange(groupConfiguration.FindAllDescendantMembersByGroup(groupId));
            }
            return (Guid[]) sourceList.ToArray(typeof (Guid));
        }
    }
}
