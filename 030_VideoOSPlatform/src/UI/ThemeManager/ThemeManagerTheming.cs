using System;
using System.Windows;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// The part of the theme manager that the VideoOS controls use: starting the theming system,
    /// the selected theme, a theme forced on a single element, and resource lookups.
    /// </summary>
    public partial class ThemeManager
    {
        /// <summary>
        /// Raised after SelectedTheme has changed and the shared brushes have been remapped.
        /// </summary>
        public event EventHandler SelectedThemeChanged;

        /// <summary>
        /// Makes sure the shared brushes and style sheets are in the application's resources. Each
        /// control calls this from its static constructor; only the first call does the work.
        /// </summary>
        public static void InitializeThemingSystem()
        {
            var unused = Instance;
        }

        /// <summary>
        /// Starts the theming system with the host's brand colours: each colour becomes a brush under its
        /// resource key in the application's resources, in place of the theme's own.
        /// </summary>
        public static void Init(System.Collections.Generic.IDictionary<string, System.Windows.Media.Color> brandColors)
        {
            InitializeThemingSystem();
            if (brandColors == null)
            {
                return;
            }

            foreach (var brandColor in brandColors)
            {
                _application.Resources[brandColor.Key] = new System.Windows.Media.SolidColorBrush(brandColor.Value);
            }
        }

        /// <summary>
        /// The theme of the application. It is the same setting as DarkThemeOn: setting it remaps
        /// the shared brushes through DarkThemeOn, then raises SelectedThemeChanged.
        /// </summary>
        public ThemeType SelectedTheme
        {
            get => DarkThemeOn == Theme.Dark ? ThemeType.Dark : ThemeType.Light;
            set
            {
                if (SelectedTheme == value)
                {
                    return;
                }

                DarkThemeOn = value == ThemeType.Dark ? Theme.Dark : Theme.Light;
                SelectedThemeChanged?.Invoke(this, EventArgs.Empty);
                NotifyPropertyChanged(nameof(SelectedTheme));
            }
        }

        /// <summary>
        /// Forces <paramref name="theme"/> on the element and its content, whatever the application's
        /// theme is; without a theme the element follows the application's theme again. Themed
        /// resources of the element (VideoOSResource) are looked up again.
        /// </summary>
        public void ApplyThemeOnElement(FrameworkElement element, ThemeType? theme = null)
        {
            if (element == null)
            {
                return;
            }

            if (theme.HasValue)
            {
                element.SetValue(VideoOSTheming.ThemeProperty, theme.Value);
            }
            else
            {
                element.ClearValue(VideoOSTheming.ThemeProperty);
            }
        }

        /// <summary>
        /// Looks the key up from the element outwards (its resources, its ancestors', the
        /// application's) and returns null when it is not found. An element that is no
        /// FrameworkElement or FrameworkContentElement is searched from its nearest such ancestor.
        /// </summary>
        public object FindResource(DependencyObject element, object resourceKey)
        {
            for (var current = element; current != null; current = LogicalTreeHelper.GetParent(current) ?? GetVisualParent(current))
            {
                if (current is FrameworkElement frameworkElement)
                {
                    return frameworkElement.TryFindResource(resourceKey);
                }

                if (current is FrameworkContentElement frameworkContentElement)
                {
                    return frameworkContentElement.TryFindResource(resourceKey);
                }
            }

            return (_application ?? Application.Current)?.TryFindResource(resourceKey);
        }

        /// <summary>
        /// Looks up a resource of the style sheets in the application's resources. A
        /// VideoOSStaticResourceKeys value is looked up by its name. Returns null when it is not found.
        /// </summary>
        public object FindStaticResource(object resourceKey)
        {
            var key = resourceKey is VideoOSStaticResourceKeys staticResourceKey ? staticResourceKey.ToString() : resourceKey;
            return (_application ?? Application.Current)?.TryFindResource(key);
        }

        private static DependencyObject GetVisualParent(DependencyObject element)
        {
            return element is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(element) : null;
        }
    }
}
