using System;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// A metadata search category as the admin client's metadata search screen keeps it: it tells
    /// when its or a filter's check state changes, and is reset to the stored visibility.
    /// </summary>
    public interface IMetadataSearchCategoryViewModel : IDisposable
    {
        event EventHandler CategoryChanged;

        void Reset();
    }

    /// <summary>
    /// A metadata search filter of a category: its name and whether it is shown.
    /// </summary>
    public interface IMetadataSearchFilterViewModel
    {
        string Name { get; }

        bool IsChecked { get; set; }
    }
}
