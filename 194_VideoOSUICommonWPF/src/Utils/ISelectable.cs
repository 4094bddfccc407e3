using System;

namespace VideoOS.UI.Common.WPF.Utils
{
    /// <summary>
    /// An item that can be selected and tells when its selection changes (<see cref="MultiSelectObservableCollection{T}"/>).
    /// </summary>
    public interface ISelectable
    {
        bool IsSelected { get; set; }

        event EventHandler IsSelectedChanged;
    }
}
