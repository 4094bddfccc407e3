using System;
using System.Collections.ObjectModel;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// An observable collection that inserts each item at its sorted position.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public class SortedObservableCollection<T> : ObservableCollection<T> where T : IComparable<T>
    {
        protected override void InsertItem(int index, T item)
        {
            // The caller's index is ignored. The item goes before the first element that compares
            // greater or equal. For example, inserting 3 into [1,3,5] gives index 1. An empty list
            // keeps the index passed in.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].CompareTo(item) >= 0)
                {
                    index = i;
                    break;
                }
                // This is reached only when the item is greater than every element, so it is
                // appended at the end.
                if (i == this.Count - 1)
                    index = this.Count;
            }

            base.InsertItem(index, item);
        }
    }
}
