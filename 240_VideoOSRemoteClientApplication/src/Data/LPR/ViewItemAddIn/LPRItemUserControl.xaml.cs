using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.LPR.Common;

namespace VideoOS.RemoteClient.Application.Data.LPR.ViewItemAddIn
{
    /// <summary>
    /// Interaction logic for LPRItemUserControl.xaml
    /// </summary>
    public partial class LPRItemUserControl : UserControl
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="LPRItemUserControl"/> class.
        /// </summary>
        public LPRItemUserControl()
        {
            InitializeComponent();
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Items not bound to a LicensePlateInfo get no animation and no list properties.
            var data = DataContext as LPRAddInContentUserControl.LicensePlateInfo;
            if (data != null)
            {
                //If from streaming content, animate in
                if (data.Animate)
                {
                    // Both animations share this 500 ms duration, so the slide and the fade end
                    // together.
                    var durationSeconds = new Duration(TimeSpan.FromMilliseconds(500));
                    // This slides the grid in from 170 pixels to the right, using the
                    // TranslateTransform declared on _mainGrid in XAML. The property path
                    // "RenderTransform.X" needs that transform to exist.
                    var animateIn = new DoubleAnimation
                    {
                        From = 170,
                        To = 0,
                        EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut },
                        Duration = durationSeconds
                    };
                    var fadeIn = new DoubleAnimation
                    {
                        From = 0,
                        To = 1,
                        Duration = durationSeconds
                    };

                    var x = new Storyboard { Children = { animateIn } };
                    Storyboard.SetTarget(animateIn, _mainGrid);
                    Storyboard.SetTargetProperty(animateIn, new PropertyPath("RenderTransform.X"));

                    x.Children.Add(fadeIn);
                    Storyboard.SetTarget(fadeIn, _mainGrid);
                    Storyboard.SetTargetProperty(fadeIn, new PropertyPath(OpacityProperty));

                    x.Begin();
                }

                if (data.ShowListProperties)
                {
                    // Unlisted plates have no list, so there are no properties to show.
                    if (data.ListId != Common.Constants.UnlistedLicensePlateListId) //Show list props if the item is not unlisted
                    {
                        // Fetched properties are cached on the event, so an item that is loaded
                        // again does not query a second time.
                        if (data.LPREvent.ListProperties == null) //List properites are null, we must fetch them
                        {
                            var getListPropertiesTask = LPRManager.GetLicensePlateListPropertiesAsync(data.SiteId, data.LicensePlate, data.ListId);
                            // The continuation runs off the UI thread, so the ItemsSource
                            // assignment is marshalled back through the Dispatcher.
                            getListPropertiesTask.ContinueWith(t =>
                            {
                                data.LPREvent.ListProperties = t.Result;
                                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                                {
                                    _listPropertiesItemsControl.ItemsSource = t.Result;
                                }));
                            });
                        }
                        else
                            _listPropertiesItemsControl.ItemsSource = data.LPREvent.ListProperties;
                    }
                }
            }
        }

        /// <summary>
        /// This is set to an empty delegate so Invoke can be called without a null check.
        /// </summary>
        public event EventHandler TimeTextClicked = delegate { };

        private void _item_VisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Visibility of controls in the item as changed, thus we must make sure the view item is 
            //appropriatly sized
            UpdateLicencePlateWidth();
        }

        private void _item_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //Size of control is changed, we must make sure the view item is appropriatly sized
            UpdateLicencePlateWidth();
        }

        private void AddRemoveListImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var data = DataContext as LPRAddInContentUserControl.LicensePlateInfo;
            if (data != null)
            {
                // The same handler serves both images. The item's list decides the action: add
                // when unlisted, remove otherwise.
                if (data.ListId == Common.Constants.UnlistedLicensePlateListId) //Add to list
                {
                    LPRManager.AddToList(data.LicensePlate);
                }
                else //Remove from list
                {
                    LPRManager.RemoveFromList(data.SiteId, data.ListId, data.List, data.LicensePlate);
                }
            }
        }

        private void _searchImageBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var data = DataContext as LPRAddInContentUserControl.LicensePlateInfo;
            if (data != null)
            {
                // The plate is wrapped in double quotes before it is passed to SetSearchFilter as
                // the filter text.
                LPRManager.SetSearchFilter("\"" + data.LicensePlate + "\"", data.FullCountryCode);
            }
        }

        private void _timeTextBlock_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TimeTextClicked.Invoke(this, new EventArgs());         
        }

        /// <summary>
        /// Several child elements raise SizeChanged into this method, and changing MaxWidth can in
        /// turn cause more size changes.
        /// </summary>
        private void UpdateLicencePlateWidth()
        {
            //I do not know why this check is required, however without it, this will result in StackOverflowExceptions on Windows 10 RS3
            //Seems that these actions done to visibility of controls fire the event n amount of times
            if (ActualWidth > 100)
            { 
                //Make sure licence plate takes up as much space as possible    
                _licensePlateBorder.MaxWidth = ActualWidth - _countryTextBlock.ActualWidth - 16 - (_searchImageBorder.IsVisible ? (_searchImageBorder.ActualWidth + 2) : 0); //16 allows for margins
                _listTextBlock.MaxWidth = ActualWidth - _timeTextBlock.ActualWidth - 16 - (_editListCanvas.IsVisible ? (_editListCanvas.ActualWidth + 2) : 0); //16 allows for margins
            }        
        }
    }
}
