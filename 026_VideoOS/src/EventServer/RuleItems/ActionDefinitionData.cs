/*
 * Holds rule action definitions in the event server's own form and converts them to and from
 * platform ActionDefinition objects. The first ActionDefinitionData constructor copies a
 * definition and wraps each non-null item kind in ActionElementData, which turns every item kind
 * Guid into a SubFilterKind with no sub filter. GetActionDefinition then builds a new
 * ActionDefinition back, keeping only each SubFilterKind's Kind. A round trip therefore keeps the
 * id, name, texts and kind Guids in their order, while any sub filters set through the second
 * ActionElementData constructor are dropped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using VideoOS.Platform.RuleAction;

namespace VideoOS.EventServer.RuleItems
{
#pragma warning disable CA1501, CA1506
    // CA1501  There are too many levels of inheritance below this type
    // CA1506 METHOD CONTAINS TOO MANY CLASS REFERENCES, CHECK WITH MGMT THAT CONVERSION FUNCTIONS COVER PROPERLY THE TYPE
    internal class ActionDefinitionData
    {
        public ActionElementData ActionItemKind { get; private set; }
        public ActionElementData ActionItemKind2 { get; private set; }
        public string DescriptionText { get; private set; }
        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public string SelectionText { get; private set; }

        internal ActionDefinitionData(ActionDefinition actionDefinition)
        {
            Id = actionDefinition.Id;
            Name = actionDefinition.Name;
            DescriptionText = actionDefinition.DescriptionText;
            SelectionText = actionDefinition.SelectionText;
            // Each item kind is optional; a null kind stays null here and is turned back into null
            // by GetActionDefinition.
            if (actionDefinition.ActionItemKind != null)
                ActionItemKind = new ActionElementData(actionDefinition.ActionItemKind);
            if (actionDefinition.ActionItemKind2 != null)
                ActionItemKind2 = new ActionElementData(actionDefinition.ActionItemKind2);
        }

        /// <summary>
        /// Builds a definition with only one item kind; ActionItemKind2 is left null, so
        /// GetActionDefinition returns a definition with no second kind.
        /// </summary>
        internal ActionDefinitionData(Guid id, string name, string descriptionText, string selectionText, ActionElementData actionSourceKind)
        {
            this.Id = id;
            this.Name = name;
            this.DescriptionText = descriptionText;
            this.SelectionText = selectionText;
            this.ActionItemKind = actionSourceKind;
            this.ActionItemKind2 = null;
        }

        internal ActionDefinition GetActionDefinition()
        {
            // Each ActionElement gets a new Collection of the Kind values in SubFilterKinds order,
            // so kinds A and B give ItemKinds [A, B]; the SubFilter lists are not carried over.
            return new ActionDefinition
            {
                Id = Id,
                Name = Name,
                ActionItemKind = ActionItemKind == null ? null : new ActionElement { DefaultText = ActionItemKind.DefaultText, ItemKinds = new Collection<Guid>(ActionItemKind.SubFilterKinds.Select(s => s.Kind).ToList()) },
                DescriptionText = DescriptionText,
                SelectionText = SelectionText,
                ActionItemKind2 = ActionItemKind2 == null ? null : new ActionElement { DefaultText = ActionItemKind2.DefaultText, ItemKinds = new Collection<Guid>(ActionItemKind2.SubFilterKinds.Select(s => s.Kind).ToList()) }
            };
        }
    }

    // CA1501  There are too many levels of inheritance below this type
    // CA1506 METHOD CONTAINS TOO MANY CLASS REFERENCES, CHECK WITH MGMT THAT CONVERSION FUNCTIONS COVER PROPERLY THE TYPE
    internal class ActionElementData
    {
        public virtual string DefaultText { get; private set; }
        public virtual ICollection<SubFilterKind> SubFilterKinds { get; private set; }

        internal ActionElementData(ActionElement actionElement)
        {
            this.DefaultText = actionElement.DefaultText;
            // Each item kind becomes a SubFilterKind with a null sub filter, and ToList copies
            // them into a new list, so later changes to actionElement.ItemKinds don't show here.
            this.SubFilterKinds = actionElement.ItemKinds.Select(k => new SubFilterKind(k, null)).ToList();
        }

        /// <summary>
        /// Takes the given collection as it is, sub filters included, without copying it.
        /// </summary>
        internal ActionElementData(string defaultText, ICollection<SubFilterKind> subFilterKinds)
        {
            DefaultText = defaultText;
            SubFilterKinds = subFilterKinds;
        }
    }
#pragma warning restore
}
