// Stand-in for Infragistics.Win.UltraWinEditors.UltraOptionSet: a panel with one radio button for
// each ValueListItem, stacked from the top; Value is the checked item's DataValue, and a change of
// the checked item is reported as ValueChanged.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraOptionSet : Panel, ISupportInitialize
    {
        private readonly List<RadioButton> buttons = new List<RadioButton>();
        private int checkedIndex = -1;

        public UltraOptionSet()
        {
            Items = new OptionSetItems(this);
        }

        public event EventHandler ValueChanged;

        public OptionSetItems Items { get; }

        public int ItemSpacingVertical { get; set; }

        /// <summary>Where the first item's button stands.</summary>
        public Point ItemOrigin { get; set; }

        public bool UseMnemonics { get; set; }

        public Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        /// <summary>
        /// BorderStyle is only stored and hides the Panel's BorderStyle, so no border is drawn.
        /// UltraOptionSet draws the chosen border.
        /// </summary>
        public new Infragistics.Win.UIElementBorderStyle BorderStyle { get; set; }

        public int CheckedIndex
        {
            get { return checkedIndex; }
            set
            {
                if (value == checkedIndex)
                    return;
                checkedIndex = value;
                for (int i = 0; i < buttons.Count; i++)
                    buttons[i].Checked = i == value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public ValueListItem CheckedItem
        {
            get { return checkedIndex >= 0 && checkedIndex < Items.Count ? Items[checkedIndex] : null; }
        }

        public object Value
        {
            get { return CheckedItem == null ? null : CheckedItem.DataValue; }
            set
            {
                int index = -1;
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Equals(Items[i].DataValue, value))
                    {
                        index = i;
                        break;
                    }
                }
                CheckedIndex = index;
            }
        }

        /// <summary>
        /// ItemOrigin, ItemSpacingVertical and UseMnemonics are read only here. A change to them
        /// after EndInit does not move or alter the buttons until the items change, whereas
        /// UltraOptionSet lays its items out again at once.
        /// </summary>
        internal void Rebuild()
        {
            foreach (var button in buttons)
            {
                Controls.Remove(button);
                button.Dispose();
            }
            buttons.Clear();
            int top = ItemOrigin.Y;
            for (int i = 0; i < Items.Count; i++)
            {
                int index = i;
                var button = new RadioButton
                {
                    Text = Items[i].ToString(),
                    UseMnemonic = UseMnemonics,
                    AutoSize = true,
                    Location = new Point(ItemOrigin.X, top),
                    Checked = i == checkedIndex
                };
                button.CheckedChanged += (s, e) =>
                {
                    if (((RadioButton)s).Checked)
                        CheckedIndex = index;
                };
                buttons.Add(button);
                Controls.Add(button);
                top += button.PreferredSize.Height + ItemSpacingVertical;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Rebuild();
        }

        /// <summary>
        /// The items of an option set; a change rebuilds its radio buttons.
        /// </summary>
        public class OptionSetItems : Collection<ValueListItem>
        {
            private readonly UltraOptionSet owner;

            internal OptionSetItems(UltraOptionSet owner)
            {
                this.owner = owner;
            }

            public void AddRange(ValueListItem[] items)
            {
                foreach (var item in items)
                    Items.Add(item);
                owner.Rebuild();
            }

            protected override void InsertItem(int index, ValueListItem item)
            {
                base.InsertItem(index, item);
                owner.Rebuild();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                owner.Rebuild();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                owner.Rebuild();
            }
        }
    }
}
