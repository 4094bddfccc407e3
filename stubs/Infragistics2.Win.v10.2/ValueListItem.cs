// Stand-in for Infragistics.Win.ValueListItem: an item of a combo editor or option set, a value
// with the text that the list shows (which designer code fills from resources).
namespace Infragistics.Win
{
    public class ValueListItem
    {
        public ValueListItem()
        {
        }

        /// <summary>An item shown as its value's text.</summary>
        public ValueListItem(object dataValue)
        {
            DataValue = dataValue;
        }

        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            DisplayText = displayText;
        }

        public object DataValue { get; set; }

        public string DisplayText { get; set; }

        public object Tag { get; set; }

        public string ForceApplyResources { get; set; }

        public override string ToString()
        {
            return DisplayText ?? (DataValue == null ? string.Empty : DataValue.ToString());
        }
    }
}
