/*
 * Holds a wizard's pages as a typed list built on CollectionBase, and keeps the owning wizard's
 * current index valid when pages are removed. The typed Add, Insert, Remove, IndexOf and Contains
 * methods forward to the base list, and the indexer casts entries back to WizardPage. The file
 * also declares the exception that the event argument classes throw when a page assignment is
 * refused.
 */
using System;
using System.Collections;

namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// Wizard and Page navigation handling.
    /// </summary>
    /// <exclude/>
    public class PageCollection : CollectionBase
    {
        #region Private fields

        private Wizard _parent;

        #endregion Private fields

        #region Constructors and destructors

        public PageCollection(Wizard parent)
        {
            _parent = parent;
        }

        #endregion Constructors and destructors

        #region Public methods and operators

        public int Add(WizardPage value)
        {
            // Returns the index at which the page was stored, which is the last position in the
            // list.
            return List.Add(value);
        }

        /// <summary>
        /// Add range of pages.
        /// </summary>
        /// <param name="pages">Pages to add</param>
        public void AddRange(WizardPage[] pages)
        {
            // Pages are added one at a time, so if an exception occurs part way through, the pages
            // added before it stay in the collection.
            foreach (WizardPage page in pages)
            {
                Add(page);
            }
        }

        public bool Contains(WizardPage value)
        {
            return List.Contains(value);
        }

        public int IndexOf(WizardPage value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, WizardPage value)
        {
            List.Insert(index, value);
        }

        public void Remove(WizardPage value)
        {
            List.Remove(value);
        }

        #endregion Public methods and operators

        #region Methods

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            // Only the wizard's current page index is adjusted. The following page moves into the
            // removed slot, so the same index now points at it. Example: removing index 2 of 3
            // pages leaves a count of 2, so PageIndex becomes 1. Removing the only page sets
            // PageIndex to -1.
            if (_parent.PageIndex == index)
            {
                if (index < InnerList.Count)
                {
                    _parent.PageIndex = index;
                }
                else
                {
                    _parent.PageIndex = InnerList.Count - 1;
                }
            }
        }

        #endregion Methods

        #region Public properties

        public Wizard Parent
        {
            get
            {
                return _parent;
            }
        }

        public WizardPage this[int index]
        {
            get
            {
                return (WizardPage)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        #endregion Public properties
    }

    /// <exclude/>
    public class PageEventArgsException : Exception
    {
        public PageEventArgsException(string message)
            : base(message)
        {
        }
    }
}
