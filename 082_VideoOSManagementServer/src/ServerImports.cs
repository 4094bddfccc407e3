/*
 * Provides data-only implementations of the view-handling interfaces: custom properties, view
 * groups, views, view items and their collections. Their properties can be set and read, and the
 * collections inherit List, so Add and enumeration work. Every create, update, delete, factory and
 * named or id lookup method throws NotSupportedException. The exceptions are the two key lookups
 * on the custom-property collection, which search entries by exact key.
 */
#pragma warning disable SYSLIB0004, SYSLIB0005


using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Principal;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;

namespace VideoOS.Management.Server
{
    #region Fake types

    /// <summary>
    /// Fake light weight object
    /// </summary>
    public class ServerICustomPropertyLight : ICustomProperty
    {
        /// <summary>
        /// Persistence is not supported. Callers may only read or assign Key and Value.
        /// </summary>
        public void Create()
        {
            throw new NotSupportedException();
        }

        public void Delete()
        {
            throw new NotSupportedException();
        }

        public void Update()
        {
            throw new NotSupportedException();
        }

        public string Value { get; set; }
        public string Key { get; set; }
    }

    /// <summary>
    /// Fake light weight object
    /// </summary>
    public class ServerICustomPropertyLightCollection : List<ICustomProperty>, ICustomProperties
    {
        /// <summary>
        /// The lookup is ordinal and case-sensitive and returns the first matching entry when keys
        /// repeat. First throws InvalidOperationException when nothing matches, and an entry with a
        /// null Key throws NullReferenceException.
        /// </summary>
        public ICustomProperty this[string index] => this.First(f => f.Key.Equals(index, StringComparison.Ordinal));

        /// <summary>
        /// Uses the same ordinal, case-sensitive comparison as the indexer. It returns false on an
        /// empty collection instead of throwing.
        /// </summary>
        public bool Contains(string propertyName) => this.Any(f => f.Key.Equals(propertyName, StringComparison.Ordinal));
    }

    /// <summary>
    /// Fake light weight object
    /// </summary>
    public class ServerIViewGroupLight : IViewGroup
    {
        public void Create()
        {
            throw new NotSupportedException();
        }

        public void Delete()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both NewViewGroup overloads, like NewView and NewCustomProperty, throw, so child objects
        /// must be built directly and assigned through the collection properties.
        /// </summary>
        public IViewGroup NewViewGroup(string name, Guid id)
        {
            throw new NotSupportedException();
        }

        public void Update()
        {
            throw new NotSupportedException();
        }

        public ICustomProperty NewCustomProperty(string key, string value)
        {
            throw new NotSupportedException();
        }

        public IView NewView(string name, Guid id)
        {
            throw new NotSupportedException();
        }

        public IViewGroup NewViewGroup(string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// These settable properties are the only usable members. They are filled by whatever code
        /// creates the instance.
        /// </summary>
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid ParentGroupId { get; set; }
        public IViewGroups ViewGroups { get; set; }
        public IViews Views { get; set; }
        public ICustomProperties CustomProperties { get; set; }
    }

    /// <summary>
    /// Fake light weight object
    /// </summary>
    public class ServerIViewGroupLightCollection : List<IViewGroup>, IViewGroups
    {
        /// <summary>
        /// Lookups by name or id are unsupported; callers must enumerate the inherited list
        /// instead.
        /// </summary>
        public IViewGroup this[string index] => throw new NotSupportedException();
        public IViewGroup this[Guid id] => throw new NotSupportedException();

        public bool Contains(string key)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Fake light weight object
    /// </summary>
    public class ServerIViewItemLight : IViewItem
    {
        /// <summary>
        /// ChangeId throws, but Id itself has a public setter that can be assigned directly.
        /// </summary>
        public void ChangeId(Guid id)
        {
            throw new NotSupportedException();
        }

        public void Update()
        {
            throw new NotSupportedException();
        }

        public Guid Id { get; set; }
        public string DefinitionXml { get; set; }
        public int Position { get; set; }
    }

    /// <summary>
    /// Fake light weight object
    /// </summary>
    public class ServerIViewItemLightCollection : List<IViewItem>, IViewItems
    {
        public IViewItem this[string index] => throw new NotSupportedException();
    }

    /// <summary>
    /// Fake light weight object
    /// </summary>
    public class ServerIViewLight : IView
    {
        /// <summary>
        /// AddViewItem throws, so view items must be added to the ViewItems collection by the
        /// caller.
        /// </summary>
        public void AddViewItem(int position, Guid id, string definitionXml)
        {
            throw new NotSupportedException();
        }

        public void Create()
        {
            throw new NotSupportedException();
        }

        public void Delete()
        {
            throw new NotSupportedException();
        }

        public void Update()
        {
            throw new NotSupportedException();
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string DefinitionXml { get; set; }
        public IViewItems ViewItems { get; set; }
    }

    /// <summary>
    /// Fake light weight object
    /// </summary>
    public class ServerIViewLightCollection : List<IView>, IViews
    {
        /// <summary>
        /// As with the view-group collection, only list operations work here, and every keyed
        /// lookup or Contains call throws.
        /// </summary>
        public IView this[string viewName] => throw new NotSupportedException();
        public IView this[Guid id] => throw new NotSupportedException();

        public bool Contains(string viewName)
        {
            throw new NotSupportedException();
        }
    }
    #endregion
}
