using System;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl
{
    /// <summary>
    /// One choice of a <see cref="MultipleSelectComboBox"/>: its text, tooltip, the object it stands for
    /// and whether it is checked.
    /// </summary>
    public class Item : ViewModelBase
    {
        private bool _isSelected;

        public string Text { get; set; }

        public string Tooltip { get; set; }

        public object Tag { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }

    /// <summary>
    /// A choice whose <see cref="Item.Tag"/> is read back as its typed <see cref="Data"/>.
    /// </summary>
    public class Item<T> : Item
    {
        public T Data
        {
            get { return (T)Tag; }
            set { Tag = value; }
        }
    }

    /// <summary>
    /// An entry of <see cref="MultipleSelectComboBox.CustomItems"/>: no choice, but an action that the
    /// combo box reports with <see cref="MultipleSelectComboBox.CustomItemSelected"/>.
    /// </summary>
    public class CustomItem : Item
    {
        public string Label
        {
            get { return Text; }
            set { Text = value; }
        }
    }

    public class CustomItemEventArgs : EventArgs
    {
        public CustomItemEventArgs(CustomItem customItem)
        {
            CustomItem = customItem;
        }

        public CustomItem CustomItem { get; }
    }
}
