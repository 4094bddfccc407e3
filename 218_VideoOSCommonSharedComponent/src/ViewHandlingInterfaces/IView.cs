/*
 * Describes a view: its id, name, definition XML and items, with calls to add an item at a
 * position and to create, update or delete the view.
 */
using System;

namespace VideoOS.Common.SharedComponent.ViewHandlingInterfaces
{
    /// <summary>
    /// A view of a view group
    /// </summary>
    public interface IView
    {
        Guid Id { get; }

        string Name { get; set; }

        string DefinitionXml { get; set; }

        IViewItems ViewItems { get; }

        void AddViewItem(int position, Guid id, string definitionXml);

        void Create();

        void Update();

        void Delete();
    }
}
