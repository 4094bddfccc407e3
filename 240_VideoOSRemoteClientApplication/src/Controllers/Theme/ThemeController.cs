/*
 * Applies the Dark or Light theme to registered WPF elements and WinForms controls and keeps them
 * in step when the theme changes. Controls are held through WeakReference lists so that
 * registration does not keep them alive. A 30-minute idle-priority timer and each theme switch
 * drop the ones that have been collected. The Theme setter removes the old skin dictionaries from
 * every registered element and from application resources. It then builds and merges the new
 * platform brush dictionary and skin, re-themes the WinForms controls and raises
 * ThemeChangedEvent. The starting theme is read from ApplicationSettings when its InitializedEvent
 * fires. Elements flagged in XAML through ThemeControllerReference are registered both at
 * construction and whenever a new request arrives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using VideoOS.Common.UIThemes;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.Common.Interfaces;
using VideoOS.UI.Common.WPF.Themes;
using Color = System.Drawing.Color;

namespace VideoOS.RemoteClient.Application.Controllers.Theme
{
    /// <summary>
    /// Both the previous and the current theme. They are equal when Theme was reassigned to the
    /// same value.
    /// </summary>
    public class ThemeChangedEventArgs : EventArgs
    {
        public ThemeType OldTheme { get; set; }
        public ThemeType NewTheme { get; set; }
    }

    public class ThemeController : IPreConfigureDialogHandler
    {
        /// <summary>
        /// Raised at the end of every Theme assignment, including one that keeps the same theme.
        /// </summary>
        public event EventHandler<ThemeChangedEventArgs> ThemeChangedEvent;

        /// <summary>
        /// Runs DoCleanup every 30 minutes at SystemIdle priority, so cleanup waits for the
        /// dispatcher to be idle.
        /// </summary>
        private DispatcherTimer _cleanupTimer;
        /// <summary>
        /// The brush dictionary currently merged into application resources. It is kept so that the
        /// next theme switch can remove exactly this instance.
        /// </summary>
        private ResourceDictionary _platformResourceDictionary;

        /// <summary>
        /// All the colour properties below read from the WinForms theme tool. They reflect the
        /// theme last passed to its SetTheme.
        /// </summary>
        public Color BorderColor
        {
            get { return _winFormThemeTool.BorderColor; }
        }

        public Color BackgroundColor
        {
            get { return _winFormThemeTool.BackgroundColor; }
        }

        public Color GradientStartColor
        {
            get { return _winFormThemeTool.GradientStartColor; }
        }

        public Color GradientStopColor
        {
            get { return _winFormThemeTool.GradientStopColor; }
        }

        public Color TitleBarGradientStartColor
        {
            get { return _winFormThemeTool.TitleBarGradientStartColor; }
        }

        public Color TitleBarGradientStopColor
        {
            get { return _winFormThemeTool.TitleBarGradientStopColor; }
        }

        public Color TitleBarTextColor
        {
            get { return _winFormThemeTool.TitleBarTextColor; }
        }

        public Color TextColor
        {
            get { return _winFormThemeTool.TextColor; }
        }

        public Color ContentHolderHeaderColor
        {
            get { return _winFormThemeTool.ContentHolderHeaderColor; }
        }

        public Color ContentHolderSelectedHeaderColor
        {
            get { return _winFormThemeTool.ContentHolderSelectedHeaderColor; }
        }

        public Color ContentHolderHeaderTextColor
        {
            get { return _winFormThemeTool.ContentHolderHeaderTextColor; }
        }

        public Color ContentHolderSelectedHeaderTextColor
        {
            get { return _winFormThemeTool.ContentHolderSelectedHeaderTextColor; }
        }

        public Color SeparatorLinesColor
        {
            get { return _winFormThemeTool.SeparatorLinesColor; }
        }

        public Color ViewItemSelectedBorder
        {
            get { return _winFormThemeTool.ViewItemSelectedBorder; }
        }

        public Color ViewItemGlobalSelectedBorder
        {
            get { return _winFormThemeTool.ViewItemGlobalSelectedBorder; }
        }

        public Color SCTooltipBorderColor
        {
            get { return _winFormThemeTool.SCTooltipBorderColor; }
        }

        public Color SCTooltipBackgroundColor
        {
            get { return _winFormThemeTool.SCTooltipBackgroundColor; }
        }

        public Color SCTooltipForegroundColor
        {
            get { return _winFormThemeTool.SCTooltipForegroundColor; }
        }

        public IPreConfigureDialogHandler PreConfigureDialogHandler => this;
        #region Private members

        /// <summary>
        /// Only Dark and Light are added in the constructor. The Theme setter indexes this
        /// dictionary by the new theme, so any other ThemeType would throw KeyNotFoundException.
        /// </summary>
        private Dictionary<ThemeType, VideoOSBrushes> _platformBrushes = new();
        /// <summary>
        /// Cache of loaded skin dictionaries with keys such as "Dark" and "DefaultDark". Reusing
        /// one instance per key lets a later Remove find the same object that was merged.
        /// </summary>
        private Dictionary<string, ResourceDictionary> _themeToWpfDictionaryMap = new();

        /// <summary>
        /// WeakReference does not compare by target, so duplicates are found by scanning and
        /// comparing Target. A value of true means the element receives the auto-apply dictionary.
        /// </summary>
        private Dictionary<WeakReference, bool> _wpfControls = new(); // <WeakReference, AutoApplyStyles>
        private List<WeakReference> _winFormControls = new();

        private WinFormThemeTool _winFormThemeTool = new();

        public Dictionary<ThemeType, VideoOSBrushes> PlatformBrushes => _platformBrushes;

        /// <summary>
        /// Brushes must be registered before any Theme assignment. Draining the attach queue here
        /// picks up elements that were flagged before this controller existed.
        /// </summary>
        public ThemeController()
        {
            PlatformBrushes.Add(ThemeType.Dark, new VideoOS.Common.UIThemes.Themes.Dark.PlatformDarkBrushes());
            PlatformBrushes.Add(ThemeType.Light, new VideoOS.Common.UIThemes.Themes.Light.PlatformLightBrushes());

            ApplicationSettings.InitializedEvent += delegate(object s, EventArgs e) { LoadThemeState(); };
            ThemeControllerReference.Instance.AttachResourcesRequested += ThemeControllerReference_AttachResourcesRequested;
            HandleAttachResourcesRequests();

            _cleanupTimer = new DispatcherTimer(DispatcherPriority.SystemIdle)
            {
                Interval = TimeSpan.FromMinutes(30)
            };

            _cleanupTimer.Tick += delegate(object s, EventArgs e) { DoCleanup(); };
            _cleanupTimer.Start();
        }


        /// <summary>
        /// Any stored value other than "Light", including null or an unknown name, selects Dark.
        /// </summary>
        private void LoadThemeState()
        {
            if (ApplicationSettings.ApplicationTheme == ThemeType.Light.ToString())
                Theme = ThemeType.Light;
            else
                Theme = ThemeType.Dark;
        }

        #endregion Private Members

        /// <summary>
        /// Registers the element with its styles applied by type, as the settings dialog's components are registered.
        /// </summary>
        public void AddWpfControl(FrameworkElement newFrameworkElement)
        {
            // Registers the element with type-keyed styles applied, as its summary says.
            AddWpfControl(newFrameworkElement, true);
        }

        /// <param name="autoApplyStyles">If true then style applied by type, i.e. keys are "{x:Type Button}" and "{x:Type ListBox}"</param>
        public void AddWpfControl(FrameworkElement newFrameworkElement, bool autoApplyStyles)
        {
            // Registering an element that is already present returns before any resources are
            // touched, so the dictionaries are never merged twice.
            lock (_wpfControls)
            {
                foreach (var weakRef in _wpfControls.Keys)
                {
                    if (weakRef.Target == newFrameworkElement)
                        return;
                }

                _wpfControls.Add(new WeakReference(newFrameworkElement), autoApplyStyles);
            }

            // Remove the resources that might interfere with our own
            foreach (var ed in newFrameworkElement.Resources.MergedDictionaries)
            {
                // Only the first merged dictionary whose source ends in ClientSkinDictionary.xaml
                // is removed. The break is required because removing during foreach would
                // invalidate the enumerator.
                if (ed.Source != null && ed.Source.ToString().EndsWith("ClientSkinDictionary.xaml", StringComparison.OrdinalIgnoreCase))
                {
                    newFrameworkElement.Resources.MergedDictionaries.Remove(ed);
                    break;
                }
            }

            // Merges the main window's resources into the element. This needs
            // Application.Current.MainWindow to be set already.
            newFrameworkElement.Resources.MergedDictionaries.Add(System.Windows.Application.Current.MainWindow.Resources);

            if (autoApplyStyles)
            {
                // The same flag is stored in _wpfControls, so the Theme setter later swaps the
                // matching dictionary.
                newFrameworkElement.Resources.MergedDictionaries.Add(WpfDictionaryAutoApply);
            }
            else
            {
                newFrameworkElement.Resources.MergedDictionaries.Add(WpfDictionary);
            }

            if (autoApplyStyles)
            {
                if (newFrameworkElement is Control control)
                {
                    // set background to use themed colors by default
                    if (control.Background == null && control.ReadLocalValue(Control.BackgroundProperty) == DependencyProperty.UnsetValue)
                        control.SetResourceReference(Control.BackgroundProperty, "WindowBackgroundBrush");
                }
            }
        }

        /// <summary>
        /// Registers the WinForms control, themes it now, and registers every hosted WPF child
        /// found beneath it with auto-apply styles.
        /// </summary>
        public void AddWinFormControl(System.Windows.Forms.Control newCtrl)
        {
            var wpfControls = new List<FrameworkElement>();

            lock (_winFormControls)
            {
                bool exists = false;
                foreach (var weakRef in _winFormControls)
                {
                    if (weakRef.Target == newCtrl)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                    _winFormControls.Add(new WeakReference(newCtrl));
            }

            _winFormThemeTool.ThemeWinFormControl(newCtrl);

            FindWpfControls(newCtrl, wpfControls);
            foreach (var ctrl in wpfControls)
            {
                AddWpfControl(ctrl, true);
            }
        }

        /// <summary>
        /// Walks the control tree depth first. An ElementHost contributes its Child and is not
        /// searched further, and every other control is descended into.
        /// </summary>
        private void FindWpfControls(System.Windows.Forms.Control winFormCtrl, List<FrameworkElement> wpfControls)
        {
            foreach (var control in winFormCtrl.Controls)
            {
                if (control is ElementHost elementHost)
                {
                    if (elementHost.Child != null)
                    {
                        lock (wpfControls)
                        {
                            wpfControls.Add(elementHost.Child as FrameworkElement);
                        }
                    }
                }
                else
                {
                    FindWpfControls((System.Windows.Forms.Control)control, wpfControls);
                }
            }
        }

        /// <summary>
        /// The theme that was active when the control registered is not re-applied per control.
        /// Each switch rebuilds everything from the registries.
        /// </summary>
        public ThemeType Theme
        {
            get { return _theme; }
            set
            {
                ThemeType oldTheme = _theme;

                // The WinForms tool takes the enum as an int and is updated on every assignment,
                // whether or not the theme changed.
                _winFormThemeTool.SetTheme((int)value);

                // Only a real change is written back to ApplicationSettings.
                if (_theme != value)
                    UpdatePersistedState(value);

                lock (_wpfControls)
                {
                    var deadControls = new List<WeakReference>();

                    foreach (var pair in _wpfControls)
                    {
                        // Removal has to happen while _theme still holds the old value, because
                        // WpfDictionary and WpfDictionaryAutoApply resolve against the current
                        // Theme. After the assignment they would return the new theme's dictionary
                        // and leave the old one merged.
                        var ctrl = pair.Key.Target as FrameworkElement;
                        if (ctrl != null)
                            ctrl.Resources.MergedDictionaries.Remove(pair.Value ? WpfDictionaryAutoApply : WpfDictionary);
                    }

                    System.Windows.Application.Current.Resources.MergedDictionaries.Remove(_platformResourceDictionary);
                    System.Windows.Application.Current.Resources.MergedDictionaries.Remove(WpfDictionaryAutoApply);

                    _theme = value;

                    // A new brush dictionary instance is built on every assignment from the
                    // brushes registered for the theme.
                    _platformResourceDictionary = BrushResourceFactory.CreateColorResourceDictionary(_platformBrushes[_theme]);

                    //2) Apply Global WPF platform resources
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(_platformResourceDictionary);

                    //4) Apply Platform default control resources to Desktop
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(WpfDictionaryAutoApply);

                    // Re-adds the matching skin for each live element and collects entries whose
                    // targets have been collected.
                    foreach (var pair in _wpfControls)
                    {
                        var ctrl = pair.Key.Target as FrameworkElement;
                        if (ctrl != null)
                            ctrl.Resources.MergedDictionaries.Add(pair.Value ? WpfDictionaryAutoApply : WpfDictionary);
                        else
                            deadControls.Add(pair.Key);
                    }

                    // Dead entries are removed after the loop because changing a Dictionary during
                    // foreach throws.
                    foreach (var deadControl in deadControls)
                    {
                        _wpfControls.Remove(deadControl);
                    }
                }

                lock (_winFormControls)
                {
                    var deadControls = new List<WeakReference>();

                    foreach (var weakRef in _winFormControls)
                    {
                        var ctrl = weakRef.Target as System.Windows.Forms.Control;

                        if (ctrl != null)
                        {
                            // A control whose Tag is the string "DoNotThemeMe" keeps its
                            // registration but is skipped on theme switches.
                            if (!"DoNotThemeMe".Equals(ctrl.Tag))
                                _winFormThemeTool.ThemeWinFormControl((System.Windows.Forms.Control)ctrl);
                        }
                        else
                            deadControls.Add(weakRef);
                    }

                    foreach (var deadControl in deadControls)
                    {
                        _winFormControls.Remove(deadControl);
                    }
                }

                if (ThemeChangedEvent != null)
                {
                    ThemeChangedEvent(this, new ThemeChangedEventArgs()
                    {
                        NewTheme = _theme,
                        OldTheme = oldTheme
                    });
                }
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)")]
        private ResourceDictionary WpfDictionary
        {
            get
            {
                ResourceDictionary rd;
                if (!_themeToWpfDictionaryMap.TryGetValue(Theme.ToString(), out rd))
                    rd = LoadRdTheme(Theme, "");
                return rd;
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)")]
        private ResourceDictionary WpfDictionaryAutoApply
        {
            get
            {
                ResourceDictionary rd;
                if (!_themeToWpfDictionaryMap.TryGetValue("Default" + Theme.ToString(), out rd))
                    rd = LoadRdTheme(Theme, "Default");
                return rd;
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Uri.#ctor(System.String,System.UriKind,System.UriPartial)")]
        private ResourceDictionary LoadRdTheme(ThemeType theme, string defaultStr)
        {
            ResourceDictionary rd = new ResourceDictionary();
            string themeName = theme.ToString();
            rd.Source = new Uri(
                string.Format(CultureInfo.InvariantCulture, "pack://application:,,,/VideoOS.Common.UIThemes;component/Themes/{0}/{1}{0}ClientSkinDictionary.xaml",
                    themeName, defaultStr),
                UriKind.RelativeOrAbsolute);

            _themeToWpfDictionaryMap[defaultStr + themeName] = rd;

            return rd;
        }

        /// <summary>
        /// Prunes both registries, each under its own lock. One list collects dead entries for
        /// both, and removing a key that is not in the dictionary just returns false.
        /// </summary>
        private void DoCleanup()
        {
            var deadControls = new List<WeakReference>();
            lock (_winFormControls)
            {
                foreach (var weakRef in _winFormControls)
                {
                    if (!weakRef.IsAlive || weakRef.Target == null)
                        deadControls.Add(weakRef);
                }

                foreach (var ctrl in deadControls)
                {
                    _winFormControls.Remove(ctrl);
                }
            }

            lock (_wpfControls)
            {
                foreach (var weakRef in _wpfControls.Keys)
                {
                    if (!weakRef.IsAlive || weakRef.Target == null)
                        deadControls.Add(weakRef);
                }

                foreach (var ctrl in deadControls)
                {
                    _wpfControls.Remove(ctrl);
                }
            }
        }

        /// <summary>
        /// Starts at the enum's default value until LoadThemeState or another caller assigns Theme.
        /// </summary>
        private ThemeType _theme;

        private static void UpdatePersistedState(ThemeType newTheme)
        {
            ApplicationSettings.ApplicationTheme = newTheme.ToString();
        }

        #region AttachResources infrastructure

        /// <summary>
        /// Dequeues until TryDequeueNextRequestor returns null, registering each element with
        /// auto-apply styles.
        /// </summary>
        private void HandleAttachResourcesRequests()
        {
            FrameworkElement requestor;
            while ((requestor = ThemeControllerReference.Instance.TryDequeueNextRequestor()) != null)
            {
                AddWpfControl(requestor, true);
            }
        }

        /// <summary>
        /// Raised each time an element is flagged. Draining the whole queue also catches requests
        /// queued earlier.
        /// </summary>
        private void ThemeControllerReference_AttachResourcesRequested(object sender, EventArgs e)
        {
            HandleAttachResourcesRequests();
        }
        #endregion

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
        public void ThemeWinFormControl(System.Windows.Forms.Control control)
        {
            _winFormThemeTool.ThemeWinFormControl(control);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
        public void PreConfigureDialog(System.Windows.Forms.Form form)
        {
            AddWinFormControl(form);
        }

        public void PreConfigureDialog(Window window)
        {
            AddWpfControl(window, true);
        }
    }
}
