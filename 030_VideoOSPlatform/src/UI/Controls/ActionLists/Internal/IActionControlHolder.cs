/*
 * Exposes, through one read-only property, the WPF element that an action control offers for
 * interaction.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls.ActionLists.Internal
{
    internal interface IActionControlHolder
    {
        FrameworkElement ActionableElement{ get; }
    }
}
