/*
 * Supplies the arguments for an automatic back-path page event. Handlers can read the page list
 * but cannot redirect it: the Page setter accepts only the page that was active when the arguments
 * were built, and any other page raises PageEventArgsException.
 */
namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// Event arguments provided to the WizardPage.AutoBackPath.
    ///
    /// Since this object will be in focus during that event, the only
    /// property that can be changed is Page, but only to actually set the
    /// same value is already in focus.
    /// </summary>
    /// <exclude/>
    public class AutoBackPathPageEventArgs : PageEventArgs
    {
        #region Private fields

        private WizardPage _activePage;

        #endregion Private fields

        #region Constructors and destructors

        public AutoBackPathPageEventArgs(int index, WizardPage activePage, PageCollection pages)
            : base(index, pages)
        {
            _activePage = activePage;
        }

        #endregion Constructors and destructors

        #region Public properties

        public override WizardPage Page
        {
            get
            {
                return base.Page;
            }
            set
            {
                // The check compares references. Assigning the active page still goes through the
                // base setter, which looks the page up in the collection and updates PageIndex.
                if (value == _activePage)
                {
                    base.Page = value;
                }
                else
                {
                    throw new PageEventArgsException("Page property can only be set to active page");
                }
            }
        }

        #endregion Public properties
    }
}
