/*
 * Describes a view group: its id, name, custom properties, subgroups and views. It has calls that
 * make new properties, subgroups (with or without a given id) and views, and calls that create,
 * update or delete the group.
 */
using System;

namespace VideoOS.Common.SharedComponent.ViewHandlingInterfaces
{
    /// <summary>
    /// A view group with its subgroups, views and custom properties
    /// </summary>
    public interface IViewGroup
    {
        Guid Id { get; }

        string Name { get; set; }

        ICustomProperties CustomProperties { get; }

        IViewGroups ViewGroups { get; }

        IViews Views { get; }

        ICustomProperty NewCustomProperty(string key, string value);

        IViewGroup NewViewGroup(string name);

        IViewGroup NewViewGroup(string name, Guid id);

        IView NewView(string name, Guid id);

        void Create();

        void Update();

        void Delete();
    }
}
