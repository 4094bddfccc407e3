using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.PrivacyProtection
{
    /// <summary>
    /// Holds a RowCount by ColumnCount grid of tile flags in row-major order, plus the add or
    /// subtract mode used by the drag behavior.
    /// </summary>
    public class PrivacyMaskControlViewModel : ViewModelBase
    {
        private ObservableCollection<bool> _mask;
        private bool _hideMask;
        private bool _isMasking;
        private bool _isEnabled;
        public const int DefaultRowCount = 32;
        public const int DefaultColumnCount = 32;

        private readonly bool _initialMaskingState;

        public PrivacyMaskControlViewModel(bool isMasking) : this(isMasking, DefaultRowCount, DefaultColumnCount) { }

        public PrivacyMaskControlViewModel(bool isMasking, int rowCount, int columnCount)
        {
            RowCount = rowCount;
            ColumnCount = columnCount;
            // With the default 32 by 32 grid this gives 1024 tiles, and tile (row 1, column 2) is
            // at index 1 * 32 + 2 = 34.
            var localMask = new ObservableCollection<bool>(new bool[RowCount * ColumnCount]);
            for (var i = 0; i < RowCount * ColumnCount; i++)
            {
                // Masking mode starts with every tile set, and the other mode starts with every
                // tile clear.
                localMask[i] = !isMasking;
            }
            Mask = localMask;
            _hideMask = false;
            _isMasking = isMasking;
            _isEnabled = true;
            // Kept so that Reset restores the same starting fill even after IsMasking has been
            // switched.
            _initialMaskingState = isMasking;

            ResetCommand = new DelegateCommand(_ => Reset());
            ChangeToAddingSelectionCommand = new DelegateCommand(_ => ChangeToAddingSelection());
            ChangeToSubtractingSelectionCommand = new DelegateCommand(_ => ChangeToSubtractingSelection());
        }

        public int RowCount { get; }
        public int ColumnCount { get; }

        public bool IsEnabled
        {
            get => _isEnabled;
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
            get => _isMasking;
            set
            {
                if (_isMasking != value)
                {
                    _isMasking = value;
                    OnPropertyChanged(nameof(IsMasking));
                    IsMaskingChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /*
        This property contains all the information about which tile should be masked or not. This list of booleans has a length of (RowCount * ColumnCount).
        If the element at index "n" is true, tile "n" should be masked at some stage, otherwise it is not masked.
        */
        public ObservableCollection<bool> Mask
        {
            get => _mask;
            set
            {
                if (_mask != value)
                {
                    // Replacing the whole collection raises only PropertyChanged for Mask, while
                    // the drag behavior changes items in place, which raises only the collection's
                    // own change events.
                    _mask = value;
                    OnPropertyChanged(nameof(Mask));
                }
            }
        }

        public bool MaskIsHidden
        {
            get => _hideMask;
            set
            {
                if (_hideMask != value)
                {
                    _hideMask = value;
                    OnPropertyChanged(nameof(MaskIsHidden));
                    OnPropertyChanged(nameof(MaskVisibility));
                }
            }
        }

        public Visibility MaskVisibility => MaskIsHidden ? Visibility.Hidden : Visibility.Visible;

        /// <summary>
        /// Resets the mask to its initial state. If <c>initialMaskingState</c> is true, no tiles are masked in the beginning.
        /// Otherwise, all tiles are.
        /// </summary>
        public DelegateCommand ResetCommand { get; }

        public DelegateCommand ChangeToAddingSelectionCommand { get; }

        public DelegateCommand ChangeToSubtractingSelectionCommand { get; }

        public Action OnClickOutsideAction { get; set; }

        /// <summary>
        /// Returns the current mask as list of booleans. Its length corresponds to RowCount * ColumnCount and each value represents the masked state of an individual
        /// tile. If the value is read as "true", the tile should be masked, otherwise not. This function is intended to get a mask that ready to be serialized. Therefore,
        /// the returned list is a deep copy of the one inside this control. Use the getter of the Mask property to always retrieve the most recent state of the privacy mask.
        /// Note that this function may not be valid over multiple versions.
        /// </summary>
        public List<bool> ExportMaskAsList()
        {
            // The copy is shallow, which is enough for a list of bools, so later edits to Mask do
            // not show in it.
            return new List<bool>(Mask);
        }
        /// <summary>
        /// Returns the current mask as string. Its length corresponds to RowCount * ColumnCount and each char represents the masked state of an individual
        /// tile. If the value is read as '1', the tile should be masked, otherwise not. This function is intended to get a mask that ready to be serialized. Therefore,
        /// the returned list is a deep copy of the one inside this control. Use the getter of the Mask property to always retrieve the most recent state of the privacy mask.
        /// Note that this function may not be valid over multiple versions.
        /// </summary>
        public string ExportMaskAsString()
        {
            var sb = new StringBuilder();
            // The result always has RowCount * ColumnCount characters, for example 1024 with the
            // defaults.
            for (var i = 0; i < RowCount * ColumnCount; i++)
            {
                sb.Append(Mask[i] ? '1' : '0');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Updates the mask in this control according to the given string.
        /// </summary>
        /// <param name="maskString">The string representation of the mask to update.</param>
        public void LoadMaskFromString(string maskString)
        {
            // The string must have at least RowCount * ColumnCount characters, or indexing throws.
            // Extra characters are ignored, and any character other than '1' counts as unmasked.
            var localMask = new ObservableCollection<bool>(new bool[RowCount * ColumnCount]);
            for (var i = 0; i < RowCount * ColumnCount; i++)
            {
                localMask[i] = maskString[i] == '1';
            }
            Mask = localMask;
        }

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event EventHandler IsMaskingChanged = (a, b) => { };


        /*
        * Reset the mask. Structure of Mask:
        * index | content
        * n     | value of the n-th tile in the mask. e.g. index 31 is represents the last tile of the first row
        * Reset refreshes this list. The initial state defines if the mask is masking "nothing" or "everything".
        * mask object -> _initialMaskingState = true
        * privacymask -> _initialMaskingState = false
        */
        private void Reset()
        {
            var localMask = new ObservableCollection<bool>(new bool[RowCount * ColumnCount]);
            for (int i = 0; i < RowCount * ColumnCount; i++)
            {
                localMask[i] = !_initialMaskingState;
            }
            Mask = localMask;
        }

        public event EventHandler MaskChanged = (a, b) => { };

        internal void InvokeMaskChangedEvent()
        {
            MaskChanged(this, EventArgs.Empty);
        }

        private void ChangeToSubtractingSelection()
        {
            IsMasking = false;
            // IsMasking already raises this event when the value changes, so subscribers get it
            // twice on a change and once when the mode is chosen again.
            IsMaskingChanged(this, new EventArgs());
        }

        private void ChangeToAddingSelection()
        {
            IsMasking = true;
            IsMaskingChanged(this, new EventArgs());
        }
    }
}
