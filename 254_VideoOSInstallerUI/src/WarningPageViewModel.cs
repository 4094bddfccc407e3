namespace VideoOS.Installer.UI
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    using Interfaces.Content;

    using Properties;


    /// <summary>
    /// encapsulate each Warning page owner's provided
    /// WarningPageContent instance
    /// </summary>
    public class WarningPageEntryViewModel
    {
        /// <summary>
        /// Underlying content object
        /// </summary>
        public WarningPageContent Content { get; set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="content"></param>
        public WarningPageEntryViewModel(WarningPageContent content)
        {
            // The proxy properties below read through Content, so it must be non-null while bound.
            this.Content = content;
        }
        /// <summary>
        /// proxy to the Content's Heading property
        /// </summary>
        public string Heading => this.Content.Heading;
        /// <summary>
        /// proxy to the Content's Details property
        /// </summary>
        public ContentLinkText Details => this.Content.Details;
        /// <summary>
        /// proxy to the Content's Subheading property
        /// </summary>
        public string Subheading => this.Content.Subheading;
        /// <summary>
        /// proxy to the Content's Subsection property
        /// </summary>
        public ContentLinkText Subsection => this.Content.Subsection;
    }

    /// <summary>
    /// 
    /// The warning page shows multiple WarningPageContent instances
    /// as titles and texts.
    /// 
    /// The ViewModel then holds an IEnumerable of WarningPageEntryViewModel objects
    /// that point to the original WarningPageContent objects.
    /// 
    /// </summary>
    public class WarningPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="commonPageItems"></param>
        public WarningPageViewModel(IEnumerable<WarningPageEntryViewModel> commonPageItems)
        {
            // Stored as given. A deferred query is re-run on each enumeration, which creates new
            // entry wrappers each time.
            this.CommonPageItems = commonPageItems;
        }

        /// <summary>
        /// hard-coded label for header
        /// </summary>
        public string LabelHeadline => Resources.WarningPageHeader;
        /// <summary>
        /// hard-coded label
        /// </summary>
        public string LabelInfo => Resources.WarningPageHeaderInfo;
        /// <summary>
        /// hard-coded label
        /// </summary>
        public string CheckBoxInfo => Resources.WarningPageCheckBoxInfo;
        /// <summary>
        /// Starts false, so the page is unaccepted until the user ticks the box.
        /// </summary>
        private bool checkBoxChecked;
        /// <summary>
        /// acceptance by user
        /// </summary>
        public bool CheckBoxChecked
        {
            get
            {
                return this.checkBoxChecked;
            }
            // Raises PropertyChanged on every set, even an unchanged value. Each raise reruns page
            // validation in WizardPageWarning.
            set
            {
                this.checkBoxChecked = value;
                this.OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// from the provided content from Owner plugins
        /// </summary>
        public IEnumerable<WarningPageEntryViewModel> CommonPageItems { get; }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// raised when a property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// raises PropertyChanged
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            // CallerMemberName supplies the name, "CheckBoxChecked" when called from that setter.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
