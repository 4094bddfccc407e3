using System;
using System.Collections.ObjectModel;

namespace VideoOS.UI.Common.WPF.Utils.MvvmHelpers
{
    /// <summary>
    /// A list of labeled values that tells its views of changes.
    /// </summary>
    public class LabeledValueCollection : ObservableCollection<LabeledValue>
    {
        /// <summary>
        /// One labeled value for each value of the enum, labeled with its name, in the enum's order.
        /// </summary>
        public static LabeledValueCollection FromEnum(Type enumType)
        {
            var collection = new LabeledValueCollection();
            foreach (var value in Enum.GetValues(enumType))
            {
                collection.Add(new LabeledValue(Enum.GetName(enumType, value), value));
            }
            return collection;
        }

        /// <summary>
        /// Adds the values at the end, in their order.
        /// </summary>
        public void AddRange(System.Collections.Generic.IEnumerable<LabeledValue> values)
        {
            foreach (var value in values)
            {
                Add(value);
            }
        }
    }
}
