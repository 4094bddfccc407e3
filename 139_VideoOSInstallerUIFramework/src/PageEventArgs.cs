/*
 * Carries a page position together with the wizard's page collection, so that event handlers can
 * read or redirect the target page. The Page property converts between a page object and its index
 * in that collection.
 */
using System;

namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// Event arguments provided to various pages.Wizard related events.
    /// </summary>
    /// <exclude/>
    public class PageEventArgs : EventArgs
    {
        #region Private fields

        private PageCollection _pages;

        #endregion Private fields

        #region Constructors and destructors

        public PageEventArgs(int index, PageCollection pages)
        {
            PageIndex = index;
            _pages = pages;
        }

        #endregion Constructors and destructors

        #region Public properties

        public virtual WizardPage Page
        {
            get
            {
                // An index outside the list, such as -1 after the last page has been removed,
                // yields null instead of throwing.
                if ((PageIndex >= 0) && (PageIndex < _pages.Count))
                {
                    return _pages[PageIndex];
                }
                return null;
            }
            set
            {
                if (_pages.Contains(value))
                {
                    PageIndex = _pages.IndexOf(value);
                }
                else
                {
                    // Pages that are not in the collection are rejected, so a successful set
                    // always leaves PageIndex pointing at a listed page.
                    throw new ArgumentOutOfRangeException("NextPage", value, "The page you tried to set was not found in the wizard.");
                }
            }
        }

        /// <exclude/>
        public int PageIndex { get; private set; }

        #endregion Public properties
    }
}
