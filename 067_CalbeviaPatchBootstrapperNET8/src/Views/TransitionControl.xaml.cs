using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Calbevia.Patch.Bootstrapper.NET8.Services;
using Calbevia.Patch.Bootstrapper.NET8.ViewModels;

namespace Calbevia.Patch.Bootstrapper.NET8.Views
{
    public partial class TransitionControl : UserControl, INavigationService
    {
        private Storyboard _showNewPageFromLeft;
        private Storyboard _showNewPageFromRight;
        private Storyboard _hideNewPageFromLeft;
        private Storyboard _hideNewPageFromRight;

        /// <summary>
        /// Views waiting to be shown; the earliest push is taken first.
        /// </summary>
        private Stack<UserControl> _pagesInStack = new Stack<UserControl>();

        //Constructor.
        public TransitionControl()
        {
            InitializeComponent();

            _showNewPageFromLeft = this.Resources["SlideAndFadeIn"] as Storyboard;
            _showNewPageFromRight = this.Resources["SlideAndFadeIn"] as Storyboard;

            _hideNewPageFromLeft = this.Resources["SlideAndFadeOut"] as Storyboard;
            _hideNewPageFromRight = this.Resources["SlideAndFadeIn"] as Storyboard;
        }

        /// <summary>
        /// Returns at once. The switch runs on a worker task that marshals back through the
        /// dispatcher, so several quick calls can queue up.
        /// </summary>
        public void ShowView(UserControl viewControl, TransitionType type)
        {
            //Store the page navigation type in the Tag field.
            viewControl.Tag = type;
            _pagesInStack.Push(viewControl);

            Task.Factory.StartNew(() =>
            {
                ShowNewPage();
            });
        }

        private void ShowNewPage()
        {
            //The target of the storyboard may not be the UI thread.
            //The Dispatcher is used here to call to the UI thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (this.contentPresenter.Content != null)
                {
                    // With a page present, it animates out first; hidePage_Completed then shows
                    // the next one.
                    if (this.contentPresenter.Content is UserControl page)
                    {
                        page.Loaded -= this.NewPage_Loaded;

                        (page.DataContext as ViewModelBase)?.OnViewDeactivated();

                        //This uses inverse transitions from the loading to make it look
                        //to the user like it's the same animation being used.
                        this.UnloadPage();
                    }
                }
                else
                {
                    this.ShowNextPage();
                }
            }));
        }

        private void ShowNextPage()
        {
            // Throws if the stack is empty, for example when more completions arrive than pushed
            // views.
            var page = _pagesInStack.Last();
            _pagesInStack = new Stack<UserControl>(_pagesInStack.Reverse().Skip(1));
            if (page != null)
            {
                UserControl newPage = page as UserControl;
                //Call NewPage_Loaded when the new UserControl is loaded.
                newPage.Loaded += this.NewPage_Loaded;

                this.contentPresenter.Content = newPage;
            }
        }

        private void UnloadPage()
        {
            // Cloned so every hide gets its own Completed subscription and handlers don't pile up
            // on the shared resource.
            Storyboard sb = this._hideNewPageFromLeft.Clone() as Storyboard;
            sb.Completed += this.hidePage_Completed;
            sb.Begin(this.contentPresenter);
        }

        private void NewPage_Loaded(object sender, RoutedEventArgs e)
        {
            UserControl newPage = sender as UserControl;

            // A Normal transition appears without animation; any other type, or a non-UserControl
            // sender, plays the slide-in.
            if (newPage != null && (TransitionType)newPage.Tag == TransitionType.Normal)
            {
                return;
            }

            _showNewPageFromRight.Begin(this.contentPresenter);
        }

        private void hidePage_Completed(object sender, EventArgs e)
        {
            this.contentPresenter.Content = null;

            //When a page is unloaded call ShowNextPage.
            //This will show the next page if one exists.
            this.ShowNextPage();

        }
    }
}
