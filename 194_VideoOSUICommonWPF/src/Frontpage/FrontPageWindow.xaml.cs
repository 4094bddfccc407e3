using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// The front page window
    /// </summary>
    public partial class FrontPageWindow : Window
    {
        private Storyboard _fadeOutStoryboard;
        private Storyboard _fadeInStoryboard;
        private Storyboard _productImageSlideUpStoryboard;

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        private FrontPageModel Model { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrontPageWindow"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        internal FrontPageWindow(FrontPageModel model)
        {
            // The handler is attached before InitializeComponent and removed only in Shutdown(),
            // so a window that is never shut down keeps the model referencing it.
            Model = model;
            DataContext = model;
            model.PropertyChanged += model_PropertyChanged;
            InitializeComponent();
            // Set the FlowDirection for the front page separately, because the theme (which has
            // the FlowDirection configuration) is not always loaded before the login user control.
            FlowDirection = RtlUtility.SelectedFlowDirection;

            // Get initial view
            var initlalView = GetUserControl();
            // GetUserControl returns null when DataContext is not a FrontPageModel, and the
            // presenter is then left empty.
            if (initlalView != null)
            {
                _subViewModelPresenter.Content = initlalView;
            }

            // Without fading, the product image is not slid up, so its margin is zeroed here to
            // place it in its final position.
            if(!model.FadeEnabled)
                _productImageGrid.Margin = new Thickness(0);

            // Get storyboard defined in XAML from the Resources dictionary
            _fadeOutStoryboard = Resources["SlideAndFadeOut"] as Storyboard;
            // The "as" casts give null if a key is missing from Resources, and the Completed
            // subscriptions below would then throw. All three keys must exist in the XAML.
            _fadeInStoryboard = Resources["SlideAndFadeIn"] as Storyboard;
            _productImageSlideUpStoryboard = Resources["ProductImageSlideUp"] as Storyboard;

            _fadeOutStoryboard.Completed += FadeOut_Completed;
            _fadeInStoryboard.Completed += FadeIn_Completed;
        }

        internal void Shutdown()
        {
            Model.PropertyChanged -= model_PropertyChanged;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the model control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SubViewModel")
            {
                // Without fading, the view is swapped at once and auto login starts immediately,
                // instead of waiting for FadeIn_Completed.
                if(!Model.FadeEnabled)
                {
                    var nextView = GetUserControl();
                    if(nextView != null)
                        _subViewModelPresenter.Content = nextView;

                    // Begin auto login right after the new control is loaded
                    Model.AutoLogin();

                    return;
                }

                // With fading, a change is done in stages: fade out, then FadeOut_Completed shows
                // the next view, its Loaded event starts the fade in, and FadeIn_Completed starts
                // auto login.
                if (_subViewModelPresenter.Content != null) // Not first View?
                {
                    if (_subViewModelPresenter.Content is UserControl oldControl)
                    {
                        // Loaded can be raised again if the old control re-enters the tree.
                        // Unhooking it stops that from starting another fade in.
                        oldControl.Loaded -= NextSubView_Loaded;
                        // Begin fade out current control
                        UnloadSubView(oldControl);
                    }
                }
                else // First SubView to be Loaded after BaseView
                {
                    // Begin fading in the first subview
                    ShowNextSubView();
                }
            }
        }

        /// <summary>
        /// Unloads the current control and begin fade out.
        /// </summary>
        /// <param name="oldControl">The old control.</param>
        private void UnloadSubView(UserControl oldControl)
        {
            // The SplashView is the first loaded.
            // Make the "sliding" logo animation
            if (_subViewModelPresenter.Content.GetType() == typeof(SplashView))
            {
                // The logo slides up only when leaving the splash view, which is the first view
                // shown.
                _productImageSlideUpStoryboard.Begin(_productImageGrid);
            }
            
            // Fades out the content
            _fadeOutStoryboard.Begin(_subViewModelPresenter);

        }

        /// <summary>
        /// Shows the next sub view.
        /// </summary>
        private void ShowNextSubView()
        {
            var nextView = GetUserControl();
            if (nextView != null)
            {
                // Subscribing before setting Content makes sure the Loaded event is caught,
                // because it is raised once the control enters the tree.
                nextView.Loaded += NextSubView_Loaded;
                _subViewModelPresenter.Content = nextView;
            }
        }

        /// <summary>
        /// Gets the user control.
        /// </summary>
        /// <returns></returns>
        private UserControl GetUserControl()
        {
            if (DataContext is FrontPageModel model)
            {
                // For the shown sub-view models, each read of View builds a new control, so this
                // is called once per switch.
                return model.SubViewModel.View;
            }

            return null;
        }

        /// <summary>
        /// Handles the Loaded event of the NextSubView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void NextSubView_Loaded(object sender, RoutedEventArgs e)
        {
            // The fade in starts only after the new view is loaded, so it animates content that is
            // already in the tree.
            _fadeInStoryboard.Begin(_subViewModelPresenter);
        }

        /// <summary>
        /// Handles the Completed event of the FadeIn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FadeIn_Completed(object sender, EventArgs e)
        {
            // With fading, auto login waits until the new view is fully faded in.
            Model.AutoLogin();
        }

        /// <summary>
        /// Handles the Completed event of the FadeOut control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FadeOut_Completed(object sender, EventArgs e)
        {
            ShowNextSubView();
        }

        /// <summary>
        /// Called whenever this window is clicked; drags the window when the left button is pressed
        /// </summary>
        /// <param name="sender">the Window that sent this event</param>
        /// <param name="e">arguments to the event</param>
        private void Window_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is pressed, so other buttons are ignored
            // here.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        /// <summary>
        /// Executes the help command
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void CommandBinding_Executed_1(object sender, ExecutedRoutedEventArgs e)
        {
            Model.FireHelpRequested();
        }
        
    }
}
