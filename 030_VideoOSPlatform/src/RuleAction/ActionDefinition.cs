using JetBrains.Annotations;
using System;

namespace VideoOS.Platform.RuleAction
{
    /// <summary>
    /// Use this class to define your own RuleAction in a VMS Rule.
    /// </summary>
    [PublicAPI]
    public class ActionDefinition
    {
        /// <summary>
        /// Gets or sets the globally unique Id.
        /// </summary>
        public virtual Guid Id { get; set; }

        /// <summary>
        /// The Name is used as part of the human readable verbose description of the VMS rule.
        /// It should be a short name of the effect of invoking the Action.
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// The selection text is used as part of the human readable verbose description of the VMS rule.
        /// </summary>
        public virtual string SelectionText { get; set; }

        /// <summary>
        /// The description text is a long field, a descriptive text of the effect of the rule.
        /// </summary>
        public virtual string DescriptionText { get; set; }

        /// <summary>
        /// Gets and sets a description of the items that this Action is applied to.
        /// </summary>
        public virtual ActionElement ActionItemKind { get; set; }

        /// <summary>
        /// Gets and sets a description of a second kind of items that this Action is applied to.
        /// </summary>
        public virtual ActionElement ActionItemKind2 { get; set; }
    }

    /// <summary>
    /// Describes one kind of target the user selects for an action. ItemKinds lists the item-kind
    /// Guids that can be chosen, and DefaultText is shown before a choice is made.
    /// </summary>
    [PublicAPI]
    public class ActionElement
    {
        /// <summary>
        /// Gets or sets the kinds of items that can be selected for this element.
        /// </summary>
        public virtual System.Collections.ObjectModel.Collection<Guid> ItemKinds { get; set; }

        /// <summary>
        /// Gets or sets the text that is shown by default for this element.
        /// </summary>
        public virtual string DefaultText { get; set; }
    }
}
