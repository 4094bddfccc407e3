/*
 * Shows an editable, ordered list of slide view models of one slide type and keeps its buttons in
 * step with it. Add appends a slide, which is either a copy of the selected one with its text
 * reset or a default one. Up and Down move the selection one place, and Clear and each row's
 * delete action remove slides after a confirmation box. Setting Slides, whether through Initialize
 * or a binding, runs the shared property callback. That callback gives every row its delete
 * action, refreshes which buttons are enabled, renumbers the display names and points the list at
 * the collection. The selection handler refreshes the buttons and raises SlideSelected with the
 * list's slide type.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;

namespace VideoOS.UI.Common.WPF.VideoText
{
    /// <summary>
    /// Interaction logic for video text
    /// </summary>
    internal partial class SlideListControl
    {
        /// <summary>
        /// Upper bound used only to enable or disable Add; collections set through Slides or
        /// Initialize are not trimmed to it.
        /// </summary>
        private static readonly int _maxCountOfSlides = 25;

        /// <summary>
        /// All four properties share one change callback, which tells them apart by property name.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(SlideType), typeof(SlideListControl), new PropertyMetadata(SlideListControlPropertyChangedCallback));
        public static readonly DependencyProperty SlidesProperty = DependencyProperty.Register("Slides", typeof(ObservableCollection<SlideViewModel>), typeof(SlideListControl), new PropertyMetadata(new ObservableCollection<SlideViewModel>(), SlideListControlPropertyChangedCallback));
        public static readonly DependencyProperty SlidesAreReadOnlyProperty = DependencyProperty.Register("SlidesAreReadOnly", typeof(bool), typeof(SlideListControl), new PropertyMetadata(SlideListControlPropertyChangedCallback));
        public static readonly DependencyProperty SelectedSlideProperty = DependencyProperty.Register("SelectedSlide", typeof(SlideViewModel), typeof(SlideListControl), new PropertyMetadata(SlideListControlPropertyChangedCallback));

        internal event EventHandler<SlideSelectedEventArgs> SlideSelected;

        public SlideType Type
        {
            get { return (SlideType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        public ObservableCollection<SlideViewModel> Slides
        {
            get { return (ObservableCollection<SlideViewModel>)GetValue(SlidesProperty); }
            set { SetValue(SlidesProperty, value); }
        }

        public bool SlidesAreReadOnly
        {
            get { return (bool)GetValue(SlidesAreReadOnlyProperty); }
            set { SetValue(SlidesAreReadOnlyProperty, value); }
        }

        public SlideViewModel SelectedSlide
        {
            get { return (SlideViewModel)GetValue(SelectedSlideProperty); }
            set { SetValue(SelectedSlideProperty, value); }
        }

        /// <summary>
        /// Plain property, not a dependency property: it is read only when DataContext changes, so
        /// it must be set before that to reach the column header.
        /// </summary>
        public string SlideListName { get; set; }

        public SlideListControl()
        {
            InitializeComponent();

            DataContextChanged += SlideListControl_DataContextChanged;
        }

        private void SlideListControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _textColumn.Header = SlideListName;
        }

        /// <summary>
        /// Shows <paramref name="slides"/> as slides of the given type; edits in the list change that
        /// collection when it is observable, else a copy of it.
        /// </summary>
        internal void Initialize(SlideType type, System.Collections.Generic.IList<SlideViewModel> slides)
        {
            Type = type;
            // An ObservableCollection is used as is, so list edits land in the caller's
            // collection; any other list is copied and later edits don't reach it. Assigning
            // Slides runs the property callback, which builds row actions and renumbers names.
            Slides = slides as ObservableCollection<SlideViewModel> ?? new ObservableCollection<SlideViewModel>(slides);
        }

        internal void ClearSelection()
        {
            // A cleared selection leaves Up and Down disabled the next time UpdateEnableState
            // runs.
            _slidesList.SelectedItem = null;
        }

        internal void SelectFirstItem()
        {
            // On an empty list nothing is selected.
            if (Slides.Count > 0)
            {
                _slidesList.SelectedItem = Slides[0];
            }
        }

        /// <summary>
        /// Recomputes the four buttons from the read-only flag, the count and the selection.
        /// Example with 3 editable slides and the middle one selected: Clear, Add, Up and Down are
        /// all enabled; selecting the first disables only Up; at 25 slides Add is off.
        /// </summary>
        private void UpdateEnableState()
        {
            if (!SlidesAreReadOnly && Slides.Count > 0)
            {
                btnClear.IsEnabled = true;
            }
            else
            {
                btnClear.IsEnabled = false;
            }

            if (!SlidesAreReadOnly && Slides.Count < _maxCountOfSlides)
            {
                btnAdd.IsEnabled = true;
            }
            else
            {
                btnAdd.IsEnabled = false;
            }

            // Up and Down also need a selection; the first and last checks compare by reference
            // with the selected item, and they keep btnUp_Click and btnDown_Click from moving past
            // either end.
            if (!SlidesAreReadOnly && Slides.Count > 0 && _slidesList.SelectedItem != null)
            {
                if (Slides.First() != _slidesList.SelectedItem)
                {
                    btnUp.IsEnabled = true;
                }
                else
                {
                    btnUp.IsEnabled = false;
                }

                if (Slides.Last() != _slidesList.SelectedItem)
                {
                    btnDown.IsEnabled = true;
                }
                else
                {
                    btnDown.IsEnabled = false;
                }
            }
            else
            {
                btnUp.IsEnabled = false;
                btnDown.IsEnabled = false;
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // A selected slide serves as a template: its SlideData is cloned, wrapped in a new
            // view model and the text is put back to the placeholder, keeping whatever else the
            // clone carries.
            if (_slidesList.SelectedItem != null)
            {
                // Add new slide based on currently selected slide
                SlideData newSlideData = (_slidesList.SelectedItem as SlideViewModel).SlideData.Clone() as SlideData;

                SlideViewModel slideViewModel = new SlideViewModel(newSlideData);
                slideViewModel.ResetText();
                BuildActionsForRow(slideViewModel);

                Slides.Add(slideViewModel);
            }
            else
            {
                // Add new slide with default values
                SlideViewModel newSlideViewModel = new SlideViewModel();
                newSlideViewModel.IsReadOnly = SlidesAreReadOnly;
                BuildActionsForRow(newSlideViewModel);

                Slides.Add(newSlideViewModel);
            }
            // The new slide is always appended at the end, not after the selection, and becomes
            // the selected item.
            _slidesList.SelectedItem = Slides[Slides.Count - 1];

            UpdateSlideNames();
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // i is at least 1 here because UpdateEnableState disables Up for the first item; e.g.
            // i = 2 moves the slide to index 1 and reselects it there.
            int i = Slides.IndexOf((SlideViewModel)_slidesList.SelectedItem);
            Slides.Move(i, i - 1);
            _slidesList.SelectedItem = Slides[i - 1];

            UpdateEnableState();
            UpdateSlideNames();
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            // Mirror of btnUp_Click: Down is disabled for the last item, so i + 1 stays in range.
            int i = Slides.IndexOf((SlideViewModel)_slidesList.SelectedItem);
            Slides.Move(i, i + 1);
            _slidesList.SelectedItem = Slides[i + 1];

            UpdateEnableState();
            UpdateSlideNames();
        }

        private void _slidesList_SelectionChanged(object sender, RoutedEventArgs e)
        {
            UpdateEnableState();
            FireSlideSelected();
        }

        private void UpdateSlideNames()
        {
            // Names count from 1 in list order, e.g. the third slide gets the SlideName text
            // followed by 3, so they have to be redone after any add, reorder or removal.
            int i = 1;
            foreach (SlideViewModel slideViewModel in Slides)
            {
                slideViewModel.DisplayName = resources.Strings.SlideName + i.ToString();
                i++;
            }
        }

        private void FireSlideSelected()
        {
            if (SlideSelected != null)
            {
                // Type lets a handler shared by several lists tell which list raised the event;
                // the slide is null when nothing is selected.
                SlideSelected(this, new SlideSelectedEventArgs(Type, _slidesList.SelectedItem as SlideViewModel));
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Cancel is the default result, and only OK empties the list.
            var button = VideoOSMessageBox.Show(Window.GetWindow(this),
                resources.Strings.DeleteSlidesTitle,
                resources.Strings.DeleteSlidesTitle,
                resources.Strings.DeleteSlidesContent,
                VideoOSMessageBox.Buttons.OKCancel,
                VideoOSMessageBox.ResultButtons.Cancel,
                options: new VideoOSMessageBox.Options() { OKButtonText = resources.Strings.DeleteButton });

            if (button.Button == VideoOSMessageBox.ResultButtons.OK)
            {
                Slides.Clear();
            }
        }

        /// <summary>
        /// Gives a row exactly one delete action, replacing any earlier RowActions so rebuilding
        /// doesn't stack buttons. Its enabled state is taken from IsReadOnly now and does not
        /// follow later changes.
        /// </summary>
        private void BuildActionsForRow(SlideViewModel slideViewModel)
        {
            var removeSlideRowAction = new VideoOSActionActivate
            {
                IconSource = new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.Delete },
                IsEnabled = !slideViewModel.IsReadOnly,
                ToolTip = resources.Strings.RemoveSlide,
                AutomationId = "RowDeleteButton"
            };
            // The handler captures this view model, so removal targets its own row whatever the
            // current selection is.
            removeSlideRowAction.Activated += (s, e) =>
            {
                var button = VideoOSMessageBox.Show(Window.GetWindow(this),
                    resources.Strings.DeleteSlideTitle,
                    resources.Strings.DeleteSlideTitle,
                    resources.Strings.DeleteSlideContent,
                    VideoOSMessageBox.Buttons.OKCancel,
                    VideoOSMessageBox.ResultButtons.Cancel,
                    options: new VideoOSMessageBox.Options() { OKButtonText = resources.Strings.DeleteButton });

                if (button.Button == VideoOSMessageBox.ResultButtons.OK)
                {
                    Slides.Remove(slideViewModel);
                    UpdateEnableState();
                    UpdateSlideNames();
                }
            };
            slideViewModel.RowActions = new ObservableCollection<VideoOSActionBase> { removeSlideRowAction };
        }

        private static void SlideListControlPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as SlideListControl;
            if (control == null)
            {
                return;
            }

            // A null Slides value is replaced with an empty collection, which reenters this
            // callback; otherwise every row gets its delete action before button states, names and
            // the list's ItemsSource are refreshed.
            if (e.Property.Name == "Slides")
            {
                if (control.Slides == null)
                {
                    control.Slides = new ObservableCollection<SlideViewModel>();
                }
                else
                {
                    control.Slides = (e.NewValue as ObservableCollection<SlideViewModel>);
                }

                foreach (var slideViewModel in control.Slides)
                {
                    control.BuildActionsForRow(slideViewModel);
                }

                control.UpdateEnableState();
                control.UpdateSlideNames();

                control._slidesList.ItemsSource = control.Slides;
            }
            else if (e.Property.Name == "SelectedSlide")
            {
                // A SelectedSlide that is not in Slides is ignored and the list keeps its
                // selection.
                if (control.Slides.Contains(control.SelectedSlide))
                {
                    control._slidesList.SelectedItem = control.SelectedSlide;
                }
            }
            else if (e.Property.Name == "Type")
            {
                control.Type = (SlideType)e.NewValue;
            }
            else if (e.Property.Name == "SlidesAreReadOnly")
            {
                // Only the buttons react to the read-only flag; existing rows keep the enabled
                // state of their delete action.
                control.UpdateEnableState();
            }
        }
    }
}
