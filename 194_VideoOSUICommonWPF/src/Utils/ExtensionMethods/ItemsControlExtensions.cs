using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Utils.ExtensionMethods
{
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// Takes the items of type <typeparamref name="T"/> out of the items control and returns them in order, so that
        /// they can be added to another control (an element has one logical parent).
        /// </summary>
        public static List<T> ExtractItems<T>(this ItemsControl itemsControl)
        {
            var items = itemsControl.Items.OfType<T>().ToList();
            foreach (T item in items)
            {
                itemsControl.Items.Remove(item);
            }
            return items;
        }
    }
}
