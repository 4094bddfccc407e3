using System;

namespace VideoOS.Common.SharedComponent.ViewHandlingInterfaces
{
    /// <summary>
    /// An item of a view, at its position in the view's layout
    /// </summary>
    public interface IViewItem
    {
        Guid Id { get; }

        int Position { get; set; }

        string DefinitionXml { get; set; }

        void ChangeId(Guid id);

        void Update();
    }
}
