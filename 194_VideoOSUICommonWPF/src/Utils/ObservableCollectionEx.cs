using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.UI.Common.WPF.Utils
{
    /// <summary>
    /// An observable collection that can sort itself in place; its views see the items move.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public void Sort(Comparison<T> comparison)
        {
            var sorted = new List<T>(this);
            sorted.Sort(comparison);
            for (int index = 0; index < sorted.Count; index++)
            {
                int oldIndex = IndexOf(sorted[index]);
                if (oldIndex != index)
                {
                    Move(oldIndex, index);
                }
            }
        }
    }
}
