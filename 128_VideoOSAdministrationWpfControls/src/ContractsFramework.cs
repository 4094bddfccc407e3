using System.Windows;
using System.Windows.Controls;
using VideoOS.Administration.WpfControls.Mvvm;

namespace VideoOS.Administration.WpfControls;

/// <summary>
/// Signifies that the implementing object can report, save and undo its changes.
/// </summary>
public interface IVmoUpdatable
{
    /// <summary>
    /// IsDirty tells whether Save or Undo has anything to do.
    /// </summary>
    bool IsDirty();
    void Save();

    void Undo();
}

/// <summary>
/// Signifies that the implementing <see cref="IModel"/> needs to know about tree selection events.
/// </summary>
/// <typeparam name="T"></typeparam>
public interface ITreeItemSelectionTracker<T>
{
    /// <summary>
    /// Called with the item just selected in the tree.
    /// </summary>
    void Selection(T selectedItem);
}
