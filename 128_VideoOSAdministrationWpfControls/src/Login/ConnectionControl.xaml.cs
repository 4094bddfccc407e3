/*
 * Shows the current sub-view of a ConnectionModel and swaps it whenever the model raises
 * PropertyChanged for "SubViewModel". With fading off, the new view replaces the old one at once.
 * With fading on, the old view is animated out, the fade-out storyboard's Completed handler puts
 * in the new view, and that view's Loaded event starts the fade-in. The storyboards come from the
 * control's resources after InitializeComponent, and Shutdown detaches the control from the
 * model's PropertyChanged event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;


namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Interaction logic for ConnectionControl.xaml
    /// </summary>
    public partial class ConnectionControl : UserControl
    {
        private Storyboard _fadeOutStoryboard;
        private Storyboard _fadeInStoryboard;
        private Storyboard _productImageSlideUpStoryboard;

        public ConnectionControl()
        {
        }

        /// <summary>
        /// Creates a new ConnectionControl connected to the ConnectionModel instance
        /// </summary>
        /// <param name="connectionModel"></param>
        public ConnectionControl(ConnectionModel connectionModel)
        {
            if (connectionModel == null)
                throw new ArgumentNullException("connectionModel");

            // DataContext must be the model before GetUserControl runs, because GetUserControl
            // reads the model through DataContext and returns null for anything else.
            Model = connectionModel;
            Model.PropertyChanged += OnPropertyChanged;
            DataContext = connectionModel;

            InitializeComponent();

            // The first view is put in place directly, with no fade.
            UserControl uc = GetUserControl();
            if (uc != null)
            {
                _subViewModelPresenter.Content = uc;
            }

            if (!connectionModel.FadeEnabled)
            {
                // With animations off, the product image grid gets zero margin; otherwise it keeps
                // the margin set in XAML.
                _productImageGrid.Margin = new Thickness(0);
            }

            // All three keys must exist in Resources, because "as" yields null and the Completed
            // subscriptions below would then throw.
            _fadeOutStoryboard = Resources["SlideAndFadeOut"] as Storyboard;
            _fadeInStoryboard = Resources["SlideAndFadeIn"] as Storyboard;
            _productImageSlideUpStoryboard = Resources["ProductImageSlideUp"] as Storyboard;
            _fadeOutStoryboard.Completed += OnFadeOutCompleted;
            _fadeInStoryboard.Completed += OnFadeInCompleted;
        }

        /// <summary>
        /// ConnectionModel.Close calls this; after it, changes of SubViewModel no longer reach this
        /// control.
        /// </summary>
        internal void Shutdown()
        {
            Model.PropertyChanged -= OnPropertyChanged;
        }

        private ConnectionModel Model { get; set; }

        private UserControl GetUserControl()
        {
            ConnectionModel cm = DataContext as ConnectionModel;
            if (cm != null)
            {
                // Null when there is no sub view model or its View is null, and callers then leave
                // the presenter content unchanged.
                return cm.SubViewModel?.View;
            }

            return null;
        }

        private void ShowNextSubView()
        {
            UserControl uc = GetUserControl();
            if (uc != null)
            {
                // The fade-in waits for the new view's Loaded event instead of starting here.
                uc.Loaded += OnNextSubViewLoaded;
                _subViewModelPresenter.Content = uc;
            }
        }

        private void UnloadSubView(UserControl oldControl)
        {
            //Do fancy animation

            //Slide the product image up when the current view is the SplashView
            if (_subViewModelPresenter.Content.GetType() == typeof(SplashView))
                _productImageSlideUpStoryboard.Begin(_productImageGrid);

            // The old view stays in the presenter while it fades; OnFadeOutCompleted replaces it.
            _fadeOutStoryboard.Begin(_subViewModelPresenter);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SubViewModel")
            {
                if (!Model.FadeEnabled)
                {
                    UserControl uc = GetUserControl();
                    if (uc != null)
                    {
                        _subViewModelPresenter.Content = uc;
                    }
                }
                else
                {
                    // An empty presenter has nothing to fade out, so the new view is shown right
                    // away and fades in once loaded.
                    if (_subViewModelPresenter.Content != null)
                    {
                        UserControl ouc = _subViewModelPresenter.Content as UserControl;
                        if (ouc != null)
                        {
                            // Detaching the outgoing view keeps a later Loaded event from it from
                            // restarting the fade-in.
                            ouc.Loaded -= OnNextSubViewLoaded;

                            UnloadSubView(ouc);
                        }
                    }
                    else
                    {
                        ShowNextSubView();
                    }
                }
            }
        }

        private void OnFadeInCompleted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// SubViewModel is read only now, so if it changed twice during one fade-out, only the
        /// latest view is shown.
        /// </summary>
        private void OnFadeOutCompleted(object sender, EventArgs e)
        {
            ShowNextSubView();
        }

        private void OnNextSubViewLoaded(object sender, RoutedEventArgs e)
        {
            _fadeInStoryboard.Begin(_subViewModelPresenter);
        }

        /// <summary>
        /// The model raises HelpRequestEvent only when the sub view model's HelpTagId is above -1.
        /// </summary>
        private void OnHelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Model.FireHelpRequested();
        }
    }
}
