/*
 * Extends the WPF Calendar with a themed template, a border-visibility flag and three internal
 * commands that the template binds to: switching display mode, jumping to today, and keyboard
 * handling on month or year buttons. After the template is applied, a Loaded handler on the
 * calendar item finds the header and today buttons and rearranges the year view into three
 * columns. Up and Down keys then move by three items, matching that three-column layout, through a
 * non-public Calendar method found by reflection. Leaving decade view always lands in month view.
 * A set of static converters picks state-dependent brushes and formats header text by culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Commands;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Themed calendar control following VideoOS design system guidelines.
    /// </summary>
    public sealed class VideoOSCalendar : Calendar
    {
        #region Static Constructor

        /// <summary>
        /// Gives the calendar its own default style key so its template replaces the stock Calendar
        /// template, and initialises theming before the first instance.
        /// </summary>
        static VideoOSCalendar()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSCalendar), new FrameworkPropertyMetadata(typeof(VideoOSCalendar)));
            ThemeManager.InitializeThemingSystem();
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Dependency Property for the IsBorderVisible.
        /// </summary>
        public static readonly DependencyProperty IsBorderVisibleProperty =
            DependencyProperty.Register("IsBorderVisible", typeof(bool), typeof(VideoOSCalendar), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether the calendar border is visible.
        /// </summary>
        public bool IsBorderVisible
        {
            get => (bool)GetValue(IsBorderVisibleProperty);
            set => SetValue(IsBorderVisibleProperty, value);
        }

        /// <summary>
        /// Indicates the ToggleDayMonthView command.
        /// </summary>
        internal static readonly DependencyProperty ToggleDayMonthViewCommandProperty =
            DependencyProperty.Register("ToggleDayMonthViewCommand", typeof(ICommand), typeof(VideoOSCalendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets the ToggleDayMonthView command.
        /// </summary>
        internal ICommand ToggleDayMonthViewCommand
        {
            // The setter is private and set only in the constructor, so bindings in the template
            // read the command but outside code cannot replace it.
            get => (ICommand)GetValue(ToggleDayMonthViewCommandProperty);
            private set => SetValue(ToggleDayMonthViewCommandProperty, value);
        }

        /// <summary>
        /// Indicates the SelectToday command.
        /// </summary>
        internal static readonly DependencyProperty SelectTodayCommandProperty =
            DependencyProperty.Register("SelectTodayCommand", typeof(ICommand), typeof(VideoOSCalendar), new PropertyMetadata(null));
        
        /// <summary>
        /// Gets the SelectToday command.
        /// </summary>
        internal ICommand SelectTodayCommand
        {
            get => (ICommand)GetValue(SelectTodayCommandProperty);
            private set => SetValue(SelectTodayCommandProperty, value);
        }

        /// <summary>
        /// Indicates the CalendarButtonKeyDown command.
        /// </summary>
        internal static readonly DependencyProperty CalendarButtonKeyDownCommandProperty =
            DependencyProperty.Register("CalendarButtonKeyDownCommand", typeof(ICommand), typeof(VideoOSCalendar), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the CalendarButtonKeyDown command.
        /// </summary>
        internal ICommand CalendarButtonKeyDownCommand
        {
            // Unlike the other two commands this setter is not private, so any code in the
            // assembly can swap the key handler.
            get => (ICommand)GetValue(CalendarButtonKeyDownCommandProperty);
            set => SetValue(CalendarButtonKeyDownCommandProperty, value);
        }

        #endregion

        #region Fields & Methods

        /// <summary>
        /// The three header and today buttons stay null until the calendar item's Loaded handler
        /// runs; the automation peer relies on that.
        /// </summary>
        private VideoOSButtonBase _partYearHeaderButton;
        private VideoOSButtonBase _partMonthHeaderButton;
        private VideoOSButtonBase _partTodayButton;

        /// <summary>
        /// Resolved once per type through reflection on a non-public instance method of Calendar;
        /// the key handler invokes it with a shifted date.
        /// </summary>
        private static readonly MethodInfo OnSelectedMonthChangedMethodInfo = typeof(Calendar).GetMethod("OnSelectedMonthChanged", BindingFlags.Instance | BindingFlags.NonPublic);

        #endregion

        #region Constructor and Parts

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOSCalendar"/> class.
        /// </summary>
        public VideoOSCalendar()
        {
            // Each instance gets its own commands stored in dependency properties, so the template
            // can bind to them on its templated parent.
            ToggleDayMonthViewCommand = new DelegateCommand(ToggleDayMonthView);
            SelectTodayCommand = new DelegateCommand(_ => SelectToday());
            CalendarButtonKeyDownCommand = new DelegateCommand(CalendarButtonKeyDown);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call must come first so the template parts exist before the calendar item
            // is looked up.
            base.OnApplyTemplate();
            var calendarItem = this.GetTemplateChild<CalendarItem>("PART_CalendarItem");
            // Part discovery is deferred to Loaded because the buttons inside the calendar item
            // come from its own template and are not reachable yet.
            calendarItem.Loaded += CalendarItem_OnLoaded;
        }

        /// <summary>
        /// Caches the header and today buttons, then repositions the year view's children into a
        /// grid three columns wide.
        /// </summary>
        private void CalendarItem_OnLoaded(object sender, RoutedEventArgs e)
        {
            var calendarItem = (CalendarItem)sender;

            _partYearHeaderButton = calendarItem.GetDescendant<VideoOSButtonBase>("PART_YearHeaderButton");
            _partMonthHeaderButton = calendarItem.GetDescendant<VideoOSButtonBase>("PART_MonthHeaderButton");
            _partTodayButton = calendarItem.GetDescendant<VideoOSButtonBase>("PART_TodayButton");

            var yearView = calendarItem.GetDescendant<Grid>("PART_YearView");

            // Row is i / 3 and column is i % 3, so child 7 goes to row 2, column 1; this
            // three-wide layout is why Up and Down move by three below.
            for (int i = 0; i < yearView.Children.Count; i++)
            {
                var yearButton = yearView.Children[i];
                Grid.SetRow(yearButton, i / 3);
                Grid.SetColumn(yearButton, i % 3);
            }
        }

        /// <summary>
        /// The command parameter must be a boxed CalendarMode, otherwise the cast throws.
        /// </summary>
        private void ToggleDayMonthView(object parameter)
        {
            DisplayMode = (CalendarMode)parameter;
        }

        private void SelectToday()
        {
            var today = DateTime.Today;
            // WPF Calendar throws if SelectedDate is set while SelectionMode is None, so in that
            // mode today is only shown, not selected.
            if (SelectionMode != CalendarSelectionMode.None)
            {
                SelectedDate = today;
            }
            // Moves the display to the first of the current month: on day 15, AddDays(-14) gives
            // day 1.
            DisplayDate = today.AddDays(-today.Day + 1);
            DisplayMode = CalendarMode.Month;
        }

        /// <summary>
        /// Handles key-down events forwarded as EventsToCommandMappingArgs. Only Up and Down on a
        /// CalendarButton in year or decade mode are acted on; any other key returns early without
        /// touching the event.
        /// </summary>
        private void CalendarButtonKeyDown(object obj)
        {
            var eventsToCommandMappingArgs = (EventsToCommandMappingArgs)obj;

            // Both checks must hold; a sender that is not a CalendarButton or args that are not
            // key events are ignored.
            if ((eventsToCommandMappingArgs.Sender as CalendarButton) is CalendarButton calendarButton &&
                eventsToCommandMappingArgs.OriginalEventArgs is KeyEventArgs args)
            {
                var modifier = 0;

                switch (args.Key)
                {
                    case Key.Up:
                        modifier = -3;
                        break;
                    case Key.Down:
                        modifier = 3;
                        break;
                }

                // Keys other than Up and Down leave the event unhandled so the base Calendar
                // keyboard handling still applies.
                if (modifier == 0) return;

                switch (DisplayMode)
                {
                    case CalendarMode.Year:
                        // The button's DataContext must be a boxed DateTime for this unboxing
                        // cast. In year view each button is a month, so Down on March yields June,
                        // three months on.
                        var month = ((DateTime)calendarButton.DataContext).AddMonths(modifier);
                        OnSelectedMonthChangedMethodInfo.Invoke(this, new object[] { month });
                        // Marking the event handled stops the base Calendar from also moving by
                        // one row of its own layout.
                        args.Handled = true;
                        break;
                    case CalendarMode.Decade:
                        // In decade view each button is a year, so Up moves three years back.
                        var year = ((DateTime)calendarButton.DataContext).AddYears(modifier);
                        OnSelectedMonthChangedMethodInfo.Invoke(this, new object[] { year });
                        args.Handled = true;
                        break;
                }
            }
        }

        /// <summary>Called when the value of the <see cref="P:System.Windows.Controls.Calendar.DisplayMode" /> property changes.</summary>
        /// <param name="e">Arguments for the event.</param>
        protected override void OnDisplayModeChanged(CalendarModeChangedEventArgs e)
        {
            // Base handling runs first so DisplayModeChanged observers see the original transition
            // before it is redirected.
            base.OnDisplayModeChanged(e);

            if (e.OldMode == CalendarMode.Decade)
            {
                // Picking a year in decade view skips year view and goes straight to month view.
                // Re-entry stops because the nested change has an old mode other than Decade.
                DisplayMode = CalendarMode.Month;
            }
        }

        /// <summary>
        /// Returns class-specific <see cref="T:System.Windows.Automation.Peers.AutomationPeer" /> subclass to be used by the WPF automation infrastructure.
        /// </summary>
        /// <returns>
        ///     This method returns an <see cref="T:VideoOS.Platform.UI.Automation.AutomationPeers.VideoOSCalendarAutomationPeer" /> instance.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Only buttons already found by the Loaded handler are passed on, in the order month
            // header, year header, today; before Loaded the list is empty.
            var buttons = new List<FrameworkElement>();

            if (_partMonthHeaderButton is not null)
                buttons.Add(_partMonthHeaderButton);
            if (_partYearHeaderButton is not null)
                buttons.Add(_partYearHeaderButton);
            if (_partTodayButton is not null)
                buttons.Add(_partTodayButton);

            return new VideoOSCalendarAutomationPeer(this, buttons);
        }

        #endregion

        #region InternalMembers

        internal static class VideoOSCalendarInternals
        {
            /// <summary>
            /// Shared precedence for the calendar brushes: disabled beats pressed, pressed beats
            /// hover, otherwise idle.
            /// </summary>
            private static string GetResourceKey(bool isMouseOver, bool isPressed, bool isEnabled, string idleKey, string hoverKey, string pressedKey, string disabledKey)
            {
                if (!isEnabled)
                    return disabledKey;
                if (isPressed)
                    return pressedKey;
                if (isMouseOver)
                    return hoverKey;
                return idleKey;
            }

            /// <summary>
            /// Outline for the button showing today's date, chosen from its hover, pressed and
            /// enabled state.
            /// </summary>
            public static IMultiValueConverter CalendarTodayDayItemButtonBorderBrushConverter { get; } = new LambdaConverter4<DependencyObject, bool, bool, bool>((self, isMouseOver, isPressed, isEnabled) =>
            {
                var resource = GetResourceKey(isMouseOver, isPressed, isEnabled, "VideoOSResourceKeysInternalVideoOSCalendarTodayItemOutlineIdleBrush", "VideoOSResourceKeysInternalVideoOSCalendarTodayItemOutlineHoveredBrush", "VideoOSResourceKeysInternalVideoOSCalendarTodayItemOutlinePressedBrush", "VideoOSResourceKeysInternalVideoOSCalendarTodayItemOutlineDisabledBrush");
                return self.FindResource(resource);
            });

            /// <summary>
            /// A press is tested before enabled or selection state, so any pressed day uses the
            /// deselected pressed key. Selected or highlighted days pass isPressed false, so they
            /// resolve only to idle, hovered or disabled keys.
            /// </summary>
            public static IMultiValueConverter CalendarDayItemButtonBackgroundBrushConverter { get; } = new LambdaConverter6<DependencyObject, bool, bool, bool, bool, bool>((self, isMouseOver, isPressed, isHighlighted, isEnabled, isSelected) =>
            {
                string resource;
                if (isPressed)
                    resource = "VideoOSResourceKeysInternalVideoOSCalendarDeselectedItemBackgroundPressedBrush";
                else if (isSelected || isHighlighted)
                    resource = GetResourceKey(isMouseOver, false, isEnabled, "VideoOSResourceKeysInternalVideoOSCalendarSelectedItemBackgroundIdleBrush", "VideoOSResourceKeysInternalVideoOSCalendarSelectedItemBackgroundHoveredBrush", "VideoOSResourceKeysInternalVideoOSCalendarSelectedItemBackgroundPressedBrush", "VideoOSResourceKeysInternalVideoOSCalendarSelectedItemBackgroundDisabledBrush");
                else
                    resource = GetResourceKey(isMouseOver, false, isEnabled, "VideoOSResourceKeysInternalVideoOSCalendarDeselectedItemBackgroundIdleBrush", "VideoOSResourceKeysInternalVideoOSCalendarDeselectedItemBackgroundHoveredBrush", "VideoOSResourceKeysInternalVideoOSCalendarDeselectedItemBackgroundPressedBrush", "VideoOSResourceKeysInternalVideoOSCalendarDeselectedItemBackgroundDisabledBrush");

                return self.FindResource(resource);
            });

            /// <summary>
            /// Works out selection itself from the bound date and selected dates: in year view a
            /// month button is selected when any selected date shares its month and year, and in
            /// decade view when any shares its year. In other modes, or with a null date, nothing
            /// is selected.
            /// </summary>
            public static IMultiValueConverter CalendarMonthYearItemButtonBackgroundBrushConverter { get; } = new LambdaConverter7<DependencyObject, bool, bool, bool, DateTime?, SelectedDatesCollection, CalendarMode>((self, isMouseOver, isPressed, isEnabled, calendarButtonDataContext, selectedDates, calendarMode) =>
            {
                var isSelected = false;
                
                if (calendarButtonDataContext is not null)
                {
                    switch (calendarMode)
                    {
                        case CalendarMode.Year:
                            isSelected = selectedDates.Any(d => d.Month == calendarButtonDataContext.Value.Month && d.Year == calendarButtonDataContext.Value.Year);
                            break;
                        case CalendarMode.Decade:
                            isSelected = selectedDates.Any(d => d.Year == calendarButtonDataContext.Value.Year);
                            break;
                    }
                }

                string resource;
                // For selected items the idle key is also passed as the pressed key, so pressing a
                // selected month or year keeps its idle background.
                if (isSelected)
                    resource = GetResourceKey(isMouseOver, isPressed, isEnabled, "VideoOSResourceKeysInternalVideoOSCalendarSelectedItemBackgroundIdleBrush", "VideoOSResourceKeysInternalVideoOSCalendarSelectedItemBackgroundHoveredBrush", "VideoOSResourceKeysInternalVideoOSCalendarSelectedItemBackgroundIdleBrush", "VideoOSResourceKeysInternalVideoOSCalendarSelectedItemBackgroundDisabledBrush");
                else
                    resource = GetResourceKey(isMouseOver, isPressed, isEnabled, "VideoOSResourceKeysInternalVideoOSCalendarDeselectedItemBackgroundIdleBrush", "VideoOSResourceKeysInternalVideoOSCalendarDeselectedItemBackgroundHoveredBrush", "VideoOSResourceKeysInternalVideoOSCalendarDeselectedItemBackgroundPressedBrush", "VideoOSResourceKeysInternalVideoOSCalendarDeselectedItemBackgroundDisabledBrush");
                return self.FindResource(resource);
            });

            /// <summary>
            /// Formats the display date for header buttons with the format string given as the
            /// fourth bound value.
            /// </summary>
            public static IMultiValueConverter HeaderButtonContentConverter { get; } = new LambdaConverter4<DateTime, XmlLanguage, VideoOSCalendar, string>((displayDate, xmlLanguage, calendar, format) =>
            {
                // When the calendar's Language property still has its default value, the thread's
                // current culture is used. Otherwise the specific culture of the set language
                // applies, so an explicit Language overrides system settings.
                var culture = calendar.IsDefaultValueApplied(LanguageProperty) ? System.Globalization.CultureInfo.CurrentCulture : xmlLanguage.GetSpecificCulture();
                return displayDate.ToString(format, culture);
            });
        }
        
        #endregion
    }
}
