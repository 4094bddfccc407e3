// Stand-in for Infragistics.Win.ValueList, ValueListItemsCollection and EditorWithCombo: a list of
// ValueListItems (values with the texts shown) that a grid column, cell or tree node editor offers,
// the item chosen in it, and the editor that reports a change of that choice as SelectionChanged;
// an editor may stand over an owner (EmbeddableEditorOwnerBase) that keeps its value and list.
using System;
using System.Collections;

namespace Infragistics.Win
{
    /// <summary>A list of values with their texts, and the one chosen.</summary>
    public interface IValueList
    {
        int ItemCount { get; }

        string GetText(int index);

        int SelectedItemIndex { get; set; }
    }

    /// <summary>
    /// The editor of a cell: its value and text while edited, and whether that text is a valid value.
    /// </summary>
    public class EmbeddableEditorBase
    {
        public EmbeddableEditorBase(object value, string currentEditText, bool isInEditMode, bool isValid)
        {
            Value = value;
            CurrentEditText = currentEditText;
            IsInEditMode = isInEditMode;
            IsValid = isValid;
        }

        public object Value { get; }

        public string CurrentEditText { get; }

        public bool IsInEditMode { get; }

        public bool IsValid { get; }
    }

    /// <summary>The editor of a check box cell.</summary>
    public class CheckEditor : EmbeddableEditorBase
    {
        public CheckEditor(bool isChecked, bool isInEditMode)
            : base(isChecked, isChecked.ToString(), isInEditMode, true)
        {
            CheckState = isChecked ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
        }

        public System.Windows.Forms.CheckState CheckState { get; }

        /// <summary>Raised before a check box's state changes; Cancel keeps it.</summary>
        public delegate void BeforeCheckStateChangedHandler(object sender, System.ComponentModel.CancelEventArgs e);
    }

    public class ValueList : IValueList
    {
        private ValueListItem selectedItem;

        public ValueList()
        {
            ValueListItems = new ValueListItemsCollection(new ArrayList());
        }

        public ValueList(string key)
            : this()
        {
            Key = key;
        }

        /// <summary>The designer's form: the number is the list's context id, not its key.</summary>
        public ValueList(int contextId)
            : this()
        {
        }

        public ValueListSortStyle SortStyle { get; set; }

        public System.Drawing.Size PreferredDropDownSize { get; set; }

        /// <summary>The first item of the data value; null when none has it.</summary>
        public ValueListItem FindByDataValue(object dataValue)
        {
            foreach (ValueListItem item in ValueListItems)
            {
                if (Equals(item.DataValue, dataValue))
                    return item;
            }
            return null;
        }

        internal event EventHandler SelectedItemChanged;

        public string Key { get; set; }

        public ValueListItemsCollection ValueListItems { get; }

        public ValueListItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (selectedItem == value)
                    return;
                selectedItem = value;
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int ItemCount => ValueListItems.Count;

        public string GetText(int index) => ValueListItems[index].ToString();

        public int SelectedItemIndex
        {
            get
            {
                for (int i = 0; i < ValueListItems.Count; i++)
                {
                    if (ValueListItems[i] == SelectedItem)
                        return i;
                }
                return -1;
            }
            set { SelectedItem = value < 0 ? null : ValueListItems[value]; }
        }

        public void ResetValueListItems()
        {
            ValueListItems.Clear();
            SelectedItem = null;
        }
    }

    public class EditorWithCombo
    {
        public EditorWithCombo(ValueList valueList)
        {
            ValueList = valueList;
            valueList.SelectedItemChanged += (sender, e) => SelectionChanged?.Invoke(this, e);
        }

        /// <summary>An editor over the value list of its owner, which keeps the chosen value.</summary>
        public EditorWithCombo(EmbeddableEditorOwnerBase defaultOwner)
            : this(defaultOwner.GetValueList(null))
        {
            DefaultOwner = defaultOwner;
        }

        public event EventHandler SelectionChanged;

        public ValueList ValueList { get; }

        public EmbeddableEditorOwnerBase DefaultOwner { get; }

        /// <summary>The index of the chosen item in the value list; -1 when none is chosen.</summary>
        public int SelectedIndex => ValueList.SelectedItemIndex;
    }

    /// <summary>An editor of text, over its owner, which keeps the value.</summary>
    public class EditorWithText
    {
        public EditorWithText(EmbeddableEditorOwnerBase defaultOwner)
        {
            DefaultOwner = defaultOwner;
        }

        public EmbeddableEditorOwnerBase DefaultOwner { get; }
    }

    /// <summary>
    /// What an editor edits: the owner keeps the value (GetValue) and offers the items of a combo
    /// editor (GetValueList); the context names the edited object (null: the owner's own value).
    /// </summary>
    public abstract class EmbeddableEditorOwnerBase
    {
        public abstract object GetValue(object ownerContext);

        public virtual ValueList GetValueList(object ownerContext)
        {
            return new ValueList();
        }
    }

    public class ValueListItemsCollection : System.Collections.Generic.IEnumerable<ValueListItem>
    {
        private readonly IList items;

        public ValueListItemsCollection(IList items)
        {
            this.items = items;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public ValueListItem this[int index]
        {
            get { return (ValueListItem)items[index]; }
        }

        public ValueListItem Add(object dataValue)
        {
            var item = dataValue as ValueListItem ?? new ValueListItem(dataValue, dataValue == null ? string.Empty : dataValue.ToString());
            items.Add(item);
            return item;
        }

        public ValueListItem Add(object dataValue, string displayText)
        {
            return Add(new ValueListItem(dataValue, displayText));
        }

        public void AddRange(ValueListItem[] valueListItems)
        {
            foreach (var item in valueListItems)
                items.Add(item);
        }

        public void Clear()
        {
            items.Clear();
        }

        public void Remove(ValueListItem item)
        {
            items.Remove(item);
        }

        public System.Collections.Generic.IEnumerator<ValueListItem> GetEnumerator()
        {
            for (int i = 0; i < items.Count; i++)
                yield return this[i];
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
