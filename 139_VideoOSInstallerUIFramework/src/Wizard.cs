using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.UI.Framework.Globalization;
using VideoOS.Installer.UI.Framework.Properties;

namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// Back and Next handlers are separate delegate types with the same signature, so one cannot be
    /// passed where the other is expected.
    /// </summary>
    public delegate bool ButtonBackEventHandler(Wizard wizard);
    public delegate bool ButtonNextEventHandler(Wizard wizard);
    public delegate void PageEventHandler(object sender, PageEventArgs e);
    public delegate void ErrorOccuredEventHandler(object sender, ErrorOccuredEventArgs e);

    /// <summary>
    /// Shows one WizardPage at a time above a navigation panel with Back, Next and Cancel. The
    /// buttons call OnButtonBack and OnButtonNext, which the flow sets; without them the wizard
    /// walks its Pages in order. Cancel raises Cancelled.
    /// </summary>
    public class Wizard : UserControl
    {
        private int _pageIndex = -1;

        public ButtonBackEventHandler OnButtonBack;
        public ButtonNextEventHandler OnButtonNext;

        /// <summary>
        /// Raised by Cancel; the owner decides whether the installer closes.
        /// </summary>
        public event EventHandler Cancelled;

        /// <summary>
        /// Raised when Next is pressed on the last page of Pages.
        /// </summary>
        public event EventHandler Finished;

        public Wizard()
        {
            Pages = new PageCollection(this);

            NavigationPanel = new Panel { Dock = DockStyle.Bottom, Height = 44, Name = "NavigationPanel" };
            CancelButton = new Button { Name = "CancelButton", Text = Resources.btnCancel, Size = new Size(88, 26), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            NextButton = new Button { Name = "NextButton", Text = Resources.btnNext_Text, Size = new Size(88, 26), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            BackButton = new Button { Name = "BackButton", Text = Resources.btnPrevious, Size = new Size(88, 26), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            NavigationPanel.Controls.AddRange(new Control[] { BackButton, NextButton, CancelButton });
            NavigationPanel.Layout += (s, e) =>
            {
                CancelButton.Location = new Point(NavigationPanel.Width - 100, 9);
                NextButton.Location = new Point(NavigationPanel.Width - 196, 9);
                BackButton.Location = new Point(NavigationPanel.Width - 290, 9);
            };

            BackButton.Click += (s, e) => Back();
            NextButton.Click += (s, e) => MoveToNextPage();
            CancelButton.Click += btnCancel_Click;

            Controls.Add(NavigationPanel);
            Size = new Size(634, 536);
        }

        public PageCollection Pages { get; }

        public Panel NavigationPanel { get; }

        public Button BackButton { get; }

        public Button NextButton { get; }

        public new Button CancelButton { get; }

        public bool NextEnabled
        {
            get { return NextButton.Enabled; }
            set { NextButton.Enabled = value; }
        }

        /// <summary>
        /// The page shown now, or null before the first page.
        /// </summary>
        public WizardPage Page
        {
            get { return _pageIndex >= 0 && _pageIndex < Pages.Count ? Pages[_pageIndex] : null; }
        }

        /// <summary>
        /// The index in Pages of the page shown now. Setting it shows that page.
        /// </summary>
        public int PageIndex
        {
            get { return _pageIndex; }
            set { ShowPage(value, true); }
        }

        public void ShowNavigationButtons()
        {
            BackButton.Show();
            NextButton.Show();
            CancelButton.Show();
        }

        public void HideNavigationButtons()
        {
            BackButton.Hide();
            NextButton.Hide();
        }

        public void ShowPreviousButton()
        {
            BackButton.Show();
        }

        /// <summary>
        /// Does what Next does.
        /// </summary>
        public void MoveToNextPage()
        {
            if (OnButtonNext != null)
            {
                OnButtonNext(this);
            }
            else
            {
                Next();
            }
        }

        /// <summary>
        /// Shows the page after the current one in Pages; after the last one the wizard is finished.
        /// </summary>
        public void Next()
        {
            if (_pageIndex + 1 < Pages.Count)
            {
                ShowPage(_pageIndex + 1, true);
            }
            else
            {
                Finished?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the given page as the next one, adding it to Pages when it is not there yet.
        /// </summary>
        public void NextTo(WizardPage page)
        {
            ShowPage(IndexOf(page), true);
        }

        /// <summary>
        /// Shows the given page as one that is returned to.
        /// </summary>
        public void BackTo(WizardPage page)
        {
            if (Page != null)
            {
                Page.RaiseCloseFromBack(new PageEventArgs(_pageIndex, Pages));
            }
            ShowPage(IndexOf(page), false);
        }

        /// <summary>
        /// Starts the wizard on the given page, as when an installation continues.
        /// </summary>
        public void SetContinueFromPage(WizardPage page)
        {
            ShowPage(IndexOf(page), true);
        }

        public void btnCancel_Click(object sender, EventArgs e)
        {
            Cancelled?.Invoke(this, e);
        }

        private void Back()
        {
            if (OnButtonBack != null)
            {
                OnButtonBack(this);
            }
            else if (_pageIndex > 0)
            {
                ShowPage(_pageIndex - 1, false);
            }
        }

        private int IndexOf(WizardPage page)
        {
            int index = Pages.IndexOf(page);
            return index >= 0 ? index : Pages.Add(page);
        }

        private void ShowPage(int index, bool fromNext)
        {
            WizardPage previous = Page;
            WizardPage page = Pages[index];
            _pageIndex = index;

            if (page.Parent != this)
            {
                Controls.Add(page);
            }
            page.Dock = DockStyle.Fill;
            page.BringToFront();
            page.Show();
            if (previous != null && previous != page)
            {
                previous.Hide();
            }

            // Every page starts with the navigation panel shown; a page that has its own buttons
            // hides it when it is shown.
            NavigationPanel.Show();
            page.RaiseShow(fromNext);
            page.RaisePageActivated(new PageEventArgs(index, Pages));
        }
    }
}
