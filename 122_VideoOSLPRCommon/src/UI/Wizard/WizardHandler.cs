using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using VideoOS.LPR.Common.UI.Resources;

namespace VideoOS.LPR.Common.UI.Wizard
{
    /// <summary>
    /// Defines the base for a wizard.
    /// </summary>
    public abstract class WizardHandler
    {
        #region Private members

        private readonly string _title;
        private WizardWindow _wizardWindow;
        private Size _windowSize;

        #endregion

        #region Abstract method

        /// <summary>
        /// Called when navigating between wizard pages.
        /// </summary>
        /// <param name="oldWizardPage">Page being deactivated. <see langword="null"/> if moving from the first page of the wizard.</param>
        /// <param name="newWizardPage">Page being activated. <see langword="null"/> if moving from the last page of the wizard.</param>
        public abstract void PageChanged(WizardPage oldWizardPage, WizardPage newWizardPage);

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardHandler"/> class.
        /// <para>All derivates must call one of the base .ctor's</para>
        /// </summary>
        /// <param name="title">Title of the wizard window</param>
        /// <param name="windowSize">Suggested default size of the wizard window.</param>
        protected WizardHandler(string title, Size windowSize)
            : this(title)
        {
            _windowSize = windowSize;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardHandler"/> class.
        /// <para>All derivates must call one of the base .ctor's</para>
        /// </summary>
        /// <param name="title">Title of the wizard window</param>
        protected WizardHandler(string title)
        {
            // The constructor with only a title always applies 800x600. The other overload
            // overwrites it afterwards.
            _title = title;
            _windowSize = new Size(800, 600);
            // A new wizard starts as InProgress. The window sets the outcome through the internal
            // setter.
            WizardResult = WizardResult.InProgress;
        }

        #endregion

        #region Shared protected methods

        /// <summary>
        /// Prepare the wizard relevant for the task to perform. Called before <see method="ShowWizard"/>.
        /// </summary>
        /// <param name="wizardPages">A collection of <see cref="WizardPage"/>. At least one page must exists.</param>
        protected void SetWizardPages(IList<WizardPage> wizardPages)
        {
            // An empty list is rejected so that the window always has a first page to show.
            if (wizardPages == null || !wizardPages.Any())
            {
                throw new System.ArgumentException("The argument wizardPages must contain at least one page.");
            }

            // The wrapper is not a copy. Later changes to the caller's list are visible through
            // WizardPages.
            WizardPages = new ReadOnlyCollection<WizardPage>(wizardPages);
        }

        /// <summary>
        /// Show the wizard window with the pages previously set with <see method="SetWizardPages"/>.
        /// Events <seealso cref="PageChanged"/> can be used to modify the wizard based on current task.
        /// </summary>
        public void ShowWizard()
        {
            // WizardPages is not checked here. Calling this before SetWizardPages hands the window
            // a null WizardPages.
            _wizardWindow = new WizardWindow {Title = _title, Height = _windowSize.Height, Width = _windowSize.Width};
            // A new window is made for each call, so a handler can show its wizard more than once.
            // Size and title are read at that moment.
            _wizardWindow.ShowWizard(this);
        }

        #endregion

        #region Public virtual members

        /// <summary>
        /// Used by the wizard window to determine if a page should be skipped when moving back between pages.
        /// <para>Default implementation is to show all pages.</para>
        /// </summary>
        /// <param name="wizardPage">Current page.</param>
        /// <returns><see langword="true"/> if the <paramref name="wizardPage"/> should be skipped.</returns>
        public virtual bool SkipPageInBackwardNavigation(WizardPage wizardPage)
        {
            // Returning true for a page makes backward navigation skip over it. Forward navigation
            // is not affected by this method.
            return false;
        }

        /// <summary>
        /// Gets a string to display on the Next button. Default "Next".
        /// <para>Can be overridden to change in a derived class.</para>
        /// </summary>
        /// <param name="currentPage">The current wizard page</param>
        /// <returns>User readable string for the navigation forward command.</returns>
        public virtual string ForwardNavigationName(WizardPage currentPage)
        {
            // The text can change from page to page, because each call gets the current page.
            return Strings.WizardWindow_ButtonNext;
        }

        /// <summary>
        /// Gets a string to display on the Finish button. Default "Finish".
        /// <para>Can be overridden to change in a derived class.</para>
        /// </summary>
        /// <param name="wizardPage">The current wizard page</param>
        /// <returns>User readable string for the finish command.</returns>
        public virtual string FinishButtonName(WizardPage wizardPage)
        {
            return Strings.WizardWindow_ButtonFinish;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Properties are set from the Wizard Window to indicate what the user clicked.
        /// </summary>
        public WizardResult WizardResult { get; internal set; }

        /// <summary>
        /// Get a collection of all <see cref="WizardPage"/>.
        /// </summary>
        public ReadOnlyCollection<WizardPage> WizardPages { get; private set; }
        #endregion
    }
}
