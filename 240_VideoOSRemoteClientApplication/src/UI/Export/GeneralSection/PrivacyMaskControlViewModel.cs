/*
 * Holds the editable state of a privacy-mask grid: a flat list of RowCount × ColumnCount booleans,
 * whether drawing adds or removes mask, and whether the overlay is hidden. Mask contents move in
 * and out as a string with one '1' or '0' per cell in list order, or as a list copy. GridSizeItem
 * pairs a display name with a grid size and compares by size alone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    public class PrivacyMaskControlViewModel : ViewModelBase
    {
        /// <summary>
        /// One entry per cell; LoadMaskFromString and Reset replace the whole collection, while
        /// single cells may be edited in place.
        /// </summary>
        private ObservableCollection<bool> _mask;
        private bool _hideMask;
        private bool _isMasking;
        private bool _isEnabled;

        private readonly bool _initialMaskingState;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event EventHandler IsMaskingChanged = (a, b) => { };
        public event EventHandler MaskChanged = (a, b) => { };

        /// <summary>
        /// The default grid is 32 × 32, i.e. 1024 cells.
        /// </summary>
        public PrivacyMaskControlViewModel(bool isMasking)
            : this(isMasking, 32, 32)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PrivacyMaskControlViewModel(bool isMasking, int rowCount, int columnCount)
        {
            RowCount = rowCount;
            ColumnCount = columnCount;
            // Every cell starts as the opposite of isMasking: with isMasking true all cells are
            // false, and with false all are true.
            var initialMask = new ObservableCollection<bool>(new bool[RowCount * ColumnCount]);
            for (int i = 0; i < RowCount * ColumnCount; i++)
                initialMask[i] = !isMasking;
            Mask = initialMask;
            _hideMask = false;
            _isMasking = isMasking;
            _isEnabled = true;
            _initialMaskingState = isMasking;
            ResetCommand = new DelegateCommand(_ => Reset());
            ChangeToAddingSelectionCommand = new DelegateCommand(_ => ChangeToAddingSelection());
            ChangeToSubtractingSelectionCommand = new DelegateCommand(_ => ChangeToSubtractingSelection());
        }

        public int RowCount { get; }

        public int ColumnCount { get; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        public bool IsMasking
        {
            get { return _isMasking; }
            set
            {
                if (_isMasking != value)
                {
                    _isMasking = value;
                    OnPropertyChanged(nameof(IsMasking));
                    IsMaskingChanged(this, EventArgs.Empty);
                }
            }
        }

        public ObservableCollection<bool> Mask
        {
            get { return _mask; }
            set
            {
                // Reference comparison: only a new collection raises PropertyChanged; changing a
                // cell of the current collection raises only the collection's own notifications.
                if (!ReferenceEquals(_mask, value))
                {
                    _mask = value;
                    OnPropertyChanged(nameof(Mask));
                }
            }
        }

        public bool MaskIsHidden
        {
            get { return _hideMask; }
            set
            {
                if (_hideMask != value)
                {
                    _hideMask = value;
                    OnPropertyChanged(nameof(MaskIsHidden));
                    // MaskVisibility is derived from this flag, so it is notified too.
                    OnPropertyChanged(nameof(MaskVisibility));
                }
            }
        }

        public Visibility MaskVisibility
        {
            get { return MaskIsHidden ? Visibility.Hidden : Visibility.Visible; }
        }

        public DelegateCommand ResetCommand { get; }

        public DelegateCommand ChangeToAddingSelectionCommand { get; }

        public DelegateCommand ChangeToSubtractingSelectionCommand { get; }

        public List<bool> ExportMaskAsList()
        {
            return new List<bool>(Mask);
        }

        public string ExportMaskAsString()
        {
            // Example: a 2 × 2 grid with cells true, false, false, true yields "1001"; the string
            // has exactly RowCount × ColumnCount characters.
            var sb = new StringBuilder();
            for (int i = 0; i < RowCount * ColumnCount; i++)
                sb.Append(Mask[i] ? '1' : '0');
            return sb.ToString();
        }

        public void LoadMaskFromString(string maskString)
        {
            // maskString must hold at least RowCount × ColumnCount characters; extra characters
            // are ignored and any character other than '1' reads as false.
            var mask = new ObservableCollection<bool>(new bool[RowCount * ColumnCount]);
            for (int i = 0; i < RowCount * ColumnCount; i++)
                mask[i] = maskString[i] == '1';
            Mask = mask;
        }

        internal void InvokeMaskChangedEvent()
        {
            MaskChanged(this, EventArgs.Empty);
        }

        private void Reset()
        {
            // Restores the fill chosen at construction from the initial masking state, not one
            // based on the current IsMasking.
            var mask = new ObservableCollection<bool>(new bool[RowCount * ColumnCount]);
            for (int i = 0; i < RowCount * ColumnCount; i++)
                mask[i] = !_initialMaskingState;
            Mask = mask;
        }

        private void ChangeToSubtractingSelection()
        {
            IsMasking = false;
            IsMaskingChanged?.Invoke(this, new EventArgs());
        }

        private void ChangeToAddingSelection()
        {
            IsMasking = true;
            IsMaskingChanged?.Invoke(this, new EventArgs());
        }
    }

    /// <summary>
    /// Value type pairing a display label with a grid size. Equality, inequality and the hash use
    /// only Size, so two items with the same size but different names are equal.
    /// </summary>
    public struct GridSizeItem
    {
        private readonly string _displayName;
        private readonly short _size;

        public GridSizeItem(string displayName, short size)
        {
            _displayName = displayName;
            _size = size;
        }

        public string DisplayName => _displayName;
        public short Size => _size;

        public override int GetHashCode()
        {
            return _size.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is GridSizeItem))
            {
                return false;
            }
            return ((GridSizeItem)obj)._size.Equals(_size);
        }

        public static bool operator ==(GridSizeItem obj1, GridSizeItem obj2)
        {
            return obj1.Equals(obj2);
        }

        public static bool operator !=(GridSizeItem obj1, GridSizeItem obj2)
        {
            return !obj1.Equals(obj2);
        }
    }
}
