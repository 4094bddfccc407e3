/*
 * Holds a copy of an action definition's id, texts and up to two action element descriptions, and
 * can build a new ActionDefinition from that copy. ActionElementData turns each item kind Guid
 * into a SubFilterKind with no sub-filter. GetActionDefinition reads back only each Kind, so
 * sub-filters given through the second ActionElementData constructor do not reach the rebuilt
 * definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Platform.RuleAction;

namespace VideoOS.EventServer.Events.Domain.RuleItems
{
    public class ActionDefinitionData
    {
        public ActionElementData ActionItemKind { get; private set; }

        public ActionElementData ActionItemKind2 { get; private set; }

        public string DescriptionText { get; private set; }

        public Guid Id { get; private set; }

        public string Name { get; private set; }

        public string SelectionText { get; private set; }

        /// <summary>
        /// A null ActionItemKind or ActionItemKind2 on the source stays null here.
        /// </summary>
        public ActionDefinitionData(ActionDefinition actionDefinition)
        {
            Id = actionDefinition.Id;
            Name = actionDefinition.Name;
            DescriptionText = actionDefinition.DescriptionText;
            SelectionText = actionDefinition.SelectionText;

            if (actionDefinition.ActionItemKind != null)
            {
                ActionItemKind = new ActionElementData(actionDefinition.ActionItemKind);
            }

            if (actionDefinition.ActionItemKind2 != null)
            {
                ActionItemKind2 = new ActionElementData(actionDefinition.ActionItemKind2);
            }
        }

        /// <summary>
        /// Builds the object from parts with a single element; on this path ActionItemKind2 is
        /// null.
        /// </summary>
        public ActionDefinitionData(Guid id, string name, string descriptionText, string selectionText, ActionElementData actionSourceKind)
        {
            Id = id;
            Name = name;
            DescriptionText = descriptionText;
            SelectionText = selectionText;
            ActionItemKind = actionSourceKind;
            ActionItemKind2 = null;
        }
        /// <summary>
        /// Each call creates new ActionDefinition and ActionElement objects. A null element stays
        /// null, and an element that is present needs a non-null SubFilterKinds. Kind order is
        /// kept, so kinds A and B become ItemKinds [A, B].
        /// </summary>
        public ActionDefinition GetActionDefinition()
        {
            return new ActionDefinition
            {
                Id = Id,
                Name = Name,
                ActionItemKind = ActionItemKind == null ? null : new ActionElement
                {
                    DefaultText = ActionItemKind.DefaultText,
                    ItemKinds = new System.Collections.ObjectModel.Collection<System.Guid>(ActionItemKind.SubFilterKinds.Select(s => s.Kind).ToList())
                },
                DescriptionText = DescriptionText,
                SelectionText = SelectionText,
                ActionItemKind2 = ActionItemKind2 == null ? null : new ActionElement
                {
                    DefaultText = ActionItemKind2.DefaultText,
                    ItemKinds = new System.Collections.ObjectModel.Collection<System.Guid>(ActionItemKind2.SubFilterKinds.Select(s => s.Kind).ToList())
                }
            };
        }
    }

    public class ActionElementData
    {
        public ActionElementData(ActionElement actionElement)
        {
            DefaultText = actionElement.DefaultText;
            // Wraps each kind with a null sub-filter list, in the order of ItemKinds.
            SubFilterKinds = actionElement.ItemKinds.Select(k => new SubFilterKind(k, null)).ToList();
        }

        public ActionElementData(string defaultText, ICollection<SubFilterKind> subFilterKinds)
        {
            DefaultText = defaultText;
            SubFilterKinds = subFilterKinds;
        }

        public virtual string DefaultText { get; private set; }

        public virtual ICollection<SubFilterKind> SubFilterKinds { get; private set; }
    }
}
