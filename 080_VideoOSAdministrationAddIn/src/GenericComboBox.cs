using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The value of a roles tree node that is edited with a combo (EditorWithCombo): the items it
    /// offers, the one chosen (GetValue: its data value) and the permission node it belongs to.
    /// The first item is chosen at the start. The editor's choice is handed in by SetSelectedIndex.
    /// </summary>
    public class GenericComboBox : EmbeddableEditorOwnerBase
    {
        private readonly ValueList _valueList = new ValueList();
        private readonly UltraTreeNode _parentNode;
        private ValueListItem _selectedItem;

        public GenericComboBox(List<ValueListItem> items, UltraTreeNode parentNode)
        {
            _valueList.ValueListItems.AddRange(items.ToArray());
            _selectedItem = items.Count > 0 ? items[0] : null;
            _parentNode = parentNode;
        }

        public override ValueList GetValueList(object ownerContext)
        {
            return _valueList;
        }

        public override object GetValue(object ownerContext)
        {
            return _selectedItem?.DataValue;
        }

        /// <summary>Chooses the item of the data value; false (nothing changed) when none has it.</summary>
        public bool SetSelectedItem(object dataValue)
        {
            ValueListItem item = _valueList.FindByDataValue(dataValue);
            if (item == null)
                return false;
            _selectedItem = item;
            return true;
        }

        public void SetSelectedIndex(int index)
        {
            if (index >= 0 && index < _valueList.ValueListItems.Count)
                _selectedItem = _valueList.ValueListItems[index];
        }

        public string GetDisplayText()
        {
            return _selectedItem?.ToString() ?? string.Empty;
        }

        public UltraTreeNode GetParentNode()
        {
            return _parentNode;
        }
    }

    /// <summary>The time profile under which a permission applies.</summary>
    public class TimeProfileComboBox : GenericComboBox
    {
        public TimeProfileComboBox(List<ValueListItem> items, UltraTreeNode parentNode) : base(items, parentNode)
        {
        }
    }

    /// <summary>How far back in time a playback permission reaches.</summary>
    public class TimeBackwardComboBox : GenericComboBox
    {
        public TimeBackwardComboBox(List<ValueListItem> items, UltraTreeNode parentNode) : base(items, parentNode)
        {
        }
    }

    /// <summary>The priority of a role's speaking on a speaker.</summary>
    public class SpeakPriorityComboBox : GenericComboBox
    {
        public SpeakPriorityComboBox(List<ValueListItem> items, UltraTreeNode parentNode) : base(items, parentNode)
        {
        }
    }
}
