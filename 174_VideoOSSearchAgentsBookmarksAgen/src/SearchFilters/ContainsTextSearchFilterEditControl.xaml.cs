/*
 * A WPF edit control that shows a ContainsTextSearchFilterValue in a keyword text box and a combo
 * box, and keeps the two in step. Init fills the controls from the value and then subscribes to
 * its Changed event, and Close removes that subscription. User edits are written into the value,
 * which raises Changed, and UpdateUI then rewrites the controls. The combo's item positions line
 * up with the numeric values of WhereToSearchInEnum.
 */
using System;
using System.Windows.Controls;
using VideoOS.Platform.Search;

namespace VideoOS.SearchAgents.BookmarksAgent.SearchFilters
{
    /// <summary>
    /// Interaction logic for ContainsTextSearchFilterEditControl.xaml
    /// </summary>
    public partial class ContainsTextSearchFilterEditControl : SearchFilterEditControl
    {
        /// <summary>
        /// The cast is repeated on each access and yields null while FilterValue is null, which
        /// UpdateUI and the combo handler check for.
        /// </summary>
        private ContainsTextSearchFilterValue _containsTextSearchFilterValue =>
            (ContainsTextSearchFilterValue)FilterValue;
        
        public ContainsTextSearchFilterEditControl()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            UpdateUI();
            // The subscription comes after the first UpdateUI, and Close must remove it so the
            // value stops calling into a closed control.
            FilterValue.Changed += FilterValue_Changed;
        }

        public override void Close()
        {
            FilterValue.Changed -= FilterValue_Changed;
            base.Close();
        }
        
        private void FilterValue_Changed(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void KeywordsTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.Source is TextBox source)
            {
                // The setter raises Changed only when the text really differs, so the UpdateUI it
                // triggers writes back the same text and does not loop.
                _containsTextSearchFilterValue.Text = source.Text;
            }
        }

        private void WhereToSearchInComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_containsTextSearchFilterValue == null)
            {
                return;
            }
            
            if (e.Source is ComboBox source)
            {
                // Index 1 maps to Header and index 2 to Description, while 0 and -1 (nothing
                // selected) both fall to HeaderAndDescription.
                switch (source.SelectedIndex)
                {
                    case 1:
                        _containsTextSearchFilterValue.WhereToSearchIn = WhereToSearchInEnum.Header;
                        break;
                    case 2:
                        _containsTextSearchFilterValue.WhereToSearchIn = WhereToSearchInEnum.Description;
                        break;
                    default:
                        _containsTextSearchFilterValue.WhereToSearchIn = WhereToSearchInEnum.HeaderAndDescription;
                        break;
                }
            }
        }

        private void UpdateUI()
        {
            if (_containsTextSearchFilterValue == null)
            {
                return;
            }
            
            KeywordsTextBox.Text = _containsTextSearchFilterValue.Text;
            // This relies on the enum values 0 to 2 matching the combo's item order, so for
            // example Description (2) selects the third item.
            WhereToSearchInComboBox.SelectedIndex = (int) _containsTextSearchFilterValue.WhereToSearchIn;
        }
    }    
}
