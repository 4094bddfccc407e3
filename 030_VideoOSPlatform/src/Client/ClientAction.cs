namespace VideoOS.Platform.Client
{
    using System;
    using System.Collections.Generic;

    using VideoOS.Platform.UI.Controls;


    /// <summary>
    /// The base type representing any ClientAction that may or may not be Active for the user 
    /// </summary>
    public abstract class ClientAction
    {
        /// <summary>
        /// The id of the client action used to uniquely define and identify the action
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// The name to display to the user
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Method used to initialize the state of the ClientAction
        /// Will be called when the action is displayed to the user
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Method called before the Action closes
        /// Free any allocated resources here
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Method called when the action of the ClientAction is activated
        /// </summary>
        public abstract void Activated();

        /// <summary>
        /// Optional icon to display to the user together with the Name of the action
        /// </summary>
        public virtual VideoOSIconSourceBase Icon { get; }
    }

    /// <summary>
    /// Represents a grouping of actions that may or may not be Active.
    /// A ClientActionGroup may contain one or more ClientActionGroup(s) and/or one more ClientAction(s)
    /// </summary>
    public sealed class ClientActionGroup
    {
        /// <summary>
        /// The identifier of the group, uniquely identifying the group
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// The name to display to the user
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// A list of ClientActionGroups. May be empty but not null
        /// </summary>
        public List<ClientActionGroup> Groups { get; set; } = new List<ClientActionGroup>();

        /// <summary>
        ///  A list of Actions. May be empty but not null
        /// </summary>
        public List<ClientAction> Actions { get; set; } = new List<ClientAction>();

        /// <summary>
        /// Optional icon to display to the user together with the Name of the group
        /// </summary>
        public VideoOSIconSourceBase Icon { get; }

        /// <summary>
        /// Create a new instance of a ClientActionGroup without an icon
        /// </summary>
        /// <param name="id">identifier to uniquely identify the ClientActionGroup</param>
        /// <param name="name">name to display to user</param>
        public ClientActionGroup(Guid id, string name) : this(id, name, null) { }

        /// <summary>
        /// Create a new instance of a ClientActionGroup with an icon
        /// </summary>
        /// <param name="id">identifier to uniquely identify the ClientActionGroup</param>
        /// <param name="name">name to display to user</param>
        /// <param name="icon">icon to display with the name</param>
        public ClientActionGroup(Guid id, string name, VideoOSIconSourceBase icon)
        {
            // The id, name and icon are fixed at construction, but Groups and Actions stay
            // editable and can be replaced. A group built with the two-argument constructor has a
            // null Icon.
            Id = id;
            Name = name;
            Icon = icon;
        }
    }
}
