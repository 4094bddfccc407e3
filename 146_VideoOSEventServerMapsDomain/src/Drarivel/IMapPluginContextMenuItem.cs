/*
 * One entry in a plug-in item's context menu: its id, text, icon and check state, with
 * SubmenuItems nesting further entries of the same shape.
 */
namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    public interface IMapPluginContextMenuItem
    {
        string ContextMenuId { get; }

        string Text { get; }

        bool Enabled { get; }

        bool Checked { get; }

        bool IsCheckable { get; }

        IMapPluginIcon Icon { get; }

        IMapPluginContextMenuItem[] SubmenuItems { get; }
    }
}
