/*
 * Carries a selection type and whether to extend the current selection; the one-argument
 * constructor sets that flag only when Control alone is held.
 */
using System.Windows.Input;

namespace VideoOS.RemoteClient.GisMapData.Common;

public class SelectionOptions
{
    public bool AddToExistingSelection { get; }
    public SelectionType SelectionType { get; }

    public SelectionOptions(SelectionType type)
    {
        SelectionType = type;
        AddToExistingSelection = Keyboard.Modifiers == ModifierKeys.Control;
    }

    public SelectionOptions(SelectionType type, bool addToExistingSelection)
    {
        SelectionType = type;
        AddToExistingSelection = addToExistingSelection;
    }
}
