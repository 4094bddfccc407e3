// Stand-in for Infragistics.Win.UltraWinEditors.UltraComboEditor: a Windows Forms combo box of
// ValueListItems (or plain texts) whose Value is the selected item's DataValue; a change of the
// selection or the typed text is reported as ValueChanged, a change of the selection also as
// SelectionChanged; BeforeDropDown is raised as the list opens (a handler may fill it, or cancel).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraComboEditor : ComboBox, ISupportInitialize
    {
        public UltraComboEditor()
        {
            Items = new ValueListItemsCollection(base.Items);
        }

        public event EventHandler ValueChanged;

        public event EventHandler SelectionChanged;

        public event CancelEventHandler BeforeDropDown;

        /// <summary>
        /// The items of the list; a plain value added is shown by its text.
        /// </summary>
        public new ValueListItemsCollection Items { get; }

        public new Infragistics.Win.DropDownStyle DropDownStyle
        {
            get { return base.DropDownStyle == ComboBoxStyle.DropDownList ? Infragistics.Win.DropDownStyle.DropDownList : Infragistics.Win.DropDownStyle.DropDown; }
            set { base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        public Infragistics.Win.UIElementBorderStyle BorderStyle { get; set; }

        /// <summary>With LimitToList only an item of the list can be chosen.</summary>
        public bool LimitToList
        {
            get { return base.DropDownStyle == ComboBoxStyle.DropDownList; }
            set { base.DropDownStyle = value ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        /// <summary>Ascending keeps the items sorted by their text.</summary>
        public Infragistics.Win.ValueListSortStyle SortStyle
        {
            get { return Sorted ? Infragistics.Win.ValueListSortStyle.Ascending : Infragistics.Win.ValueListSortStyle.None; }
            set { Sorted = value == Infragistics.Win.ValueListSortStyle.Ascending; }
        }

        /// <summary>The selected item (null while none, or a plain text, is selected).</summary>
        public new ValueListItem SelectedItem
        {
            get { return base.SelectedItem as ValueListItem; }
            set { base.SelectedItem = value; }
        }

        public object Value
        {
            get
            {
                var item = SelectedItem as ValueListItem;
                return item != null ? item.DataValue : (object)Text;
            }
            set
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Equals(Items[i].DataValue, value))
                    {
                        SelectedIndex = i;
                        return;
                    }
                }
                SelectedIndex = -1;
                if (base.DropDownStyle != ComboBoxStyle.DropDownList)
                    Text = value == null ? string.Empty : value.ToString();
            }
        }

        /// <summary>
        /// Empties the editor's text and selection.
        /// </summary>
        public void Clear()
        {
            SelectedIndex = -1;
            Text = string.Empty;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            ValueChanged?.Invoke(this, e);
            SelectionChanged?.Invoke(this, e);
        }

        protected override void OnDropDown(EventArgs e)
        {
            var args = new CancelEventArgs();
            BeforeDropDown?.Invoke(this, args);
            if (args.Cancel)
                BeginInvoke((Action)(() => DroppedDown = false));
            base.OnDropDown(e);
        }

        protected override void OnTextUpdate(EventArgs e)
        {
            base.OnTextUpdate(e);
            ValueChanged?.Invoke(this, e);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
