/*
 * Entry of the multi-select combo box: a selection flag, display text, tooltip and free Tag. Each
 * setter raises PropertyChanged only when the value actually changes. Equality, hashing and
 * ordering all use an ordinal comparison of Text alone, so selection, tooltip and Tag play no
 * part.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.MultiSelectComboBoxControl
{
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
    public class Item : INotifyPropertyChanged, IComparable
    {
        private string _text = string.Empty;
        private string _tooltip = string.Empty;
        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public string Text
        {
            get { return _text; }

            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        public string Tooltip
        {
            get { return _tooltip; }

            set
            {
                if (_tooltip != value)
                {
                    _tooltip = value;
                    OnPropertyChanged("Tooltip");
                }
            }
        }

        public object Tag { get; set; }

        /// <summary>
        /// The empty delegate keeps the event non-null, so OnPropertyChanged can raise it without a
        /// check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IComparable Members

        public override bool Equals(object obj)
        {
            var value = obj as Item;

            // Ordinal comparison is case-sensitive: "Abc" and "abc" are not equal.
            return value != null && String.Compare(Text, value.Text, StringComparison.Ordinal) == 0;
        }

        public override int GetHashCode()
        {
            // The hash follows Text, so changing Text on an item already in a hash-based
            // collection leaves it in the wrong bucket.
            return Text.GetHashCode();
        }

        #endregion

        public int CompareTo(object obj)
        {
            var value = obj as Item;
            // A null or non-Item argument compares as equal, returning 0.
            return value != null ? String.Compare(Text, value.Text, StringComparison.Ordinal) : 0;
        }
    }
}
