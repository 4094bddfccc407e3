/*
 * Exposes a text toast's icon, primary text, secondary text and count text as bindable properties,
 * copied once from the TextToast in the constructor. Setters go through SetProperty so later
 * changes notify the view, while the base class supplies the commands, size and position, and
 * window hooks.
 */
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Toast.Data;

namespace VideoOS.UI.Common.WPF.Toast.UI
{
    /// <summary>
    /// ViewModel for text toast objects
    /// </summary>
    public class TextToastViewModel : MessageViewModel
    {
        private VideoOSIconSourceBase _iconSource;
        private string _primaryText;
        private string _secondaryText;
        private string _countText;

        /// <summary>
        /// Icon source
        /// </summary>
        public VideoOSIconSourceBase IconSource
        {
            get => _iconSource;
            set => SetProperty(ref _iconSource, value);
        }

        /// <summary>
        /// Primary text
        /// </summary>
        public string PrimaryText
        {
            get => _primaryText;
            set => SetProperty(ref _primaryText, value);
        }

        /// <summary>
        /// Secondary text
        /// </summary>
        public string SecondaryText
        {
            get => _secondaryText;
            set => SetProperty(ref _secondaryText, value);
        }

        /// <summary>
        /// Toast count
        /// </summary>
        public string CountText
        {
            get => _countText;
            set => SetProperty(ref _countText, value);
        }

        /// <summary>
        /// Constructor for TextToastViewModel
        /// </summary>
        /// <param name="toastData">data</param>
        public TextToastViewModel(TextToast toastData) : base(toastData)
        {
            // Fields are assigned directly instead of through the setters, so construction raises
            // no change notifications; this class does not read the TextToast again afterwards.
            _iconSource = toastData.IconSource;
            _primaryText = toastData.PrimaryText;
            _secondaryText = toastData.SecondaryText;
            _countText = toastData.CountText;
        }
    }
}
