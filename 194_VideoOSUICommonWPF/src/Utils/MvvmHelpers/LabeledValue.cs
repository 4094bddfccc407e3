using System;

namespace VideoOS.UI.Common.WPF.Utils.MvvmHelpers
{
    /// <summary>
    /// A value with the label that a list shows for it; labeled values are ordered by their labels.
    /// </summary>
    public class LabeledValue : IComparable<LabeledValue>, IComparable
    {
        public LabeledValue(string label, object value)
        {
            Label = label;
            Value = value;
        }

        public string Label { get; }

        public object Value { get; }

        public int CompareTo(LabeledValue other)
        {
            return other == null ? 1 : string.Compare(Label, other.Label, StringComparison.CurrentCulture);
        }

        int IComparable.CompareTo(object obj)
        {
            return CompareTo(obj as LabeledValue);
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
