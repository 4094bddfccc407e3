/*
 * Builds the application-wide WPF theme: lightness ramps of solid brushes, merged XAML style
 * dictionaries, and brush aliases that depend on the theme. The single instance comes from
 * Instance. Its constructor runs ApplyTheme on Application.Current, which stores the application
 * in the static _application, and then runs LoadStyles, which needs that field. ApplyTheme creates
 * six ramps of 101 brushes, merges the style dictionaries, and then calls SetChangableThemeColors
 * to build the paired keys. Setting DarkThemeOn reruns only the pairing and then raises
 * ThemeChanged and PropertyChanged; control constructors read StylesDictionary to find their
 * styles.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using VideoOS.Platform.License;

namespace VideoOS.Platform.UI
{
    public partial class ThemeManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Created on the first read of Instance and returned on every later read.
        /// </summary>
        private static ThemeManager _themeManager;
        /// <summary>
        /// Static application whose Resources receive every brush and dictionary; ApplyTheme sets
        /// it, and StylesDictionary, LoadStyles and SetChangableThemeColors all read it.
        /// </summary>
        private static Application _application;
        /// <summary>
        /// Starts at the Theme enum's default value, so the constructor's ApplyTheme builds the
        /// pairing for that value until DarkThemeOn is assigned.
        /// </summary>
        private Theme _darkThemeOn;
        /// <summary>
        /// Order matters: ApplyTheme must run first because LoadStyles dereferences _application
        /// without a null check.
        /// </summary>
        private ThemeManager()
        {
            ApplyTheme(Application.Current);
            LoadStyles();
        }

        #region Theme Changed Event
        public event EventHandler ThemeChanged;

        /// <summary>
        /// Called by the DarkThemeOn setter only after the brushes have been re-paired, so handlers
        /// already see the new colors.
        /// </summary>
        internal virtual void OnThemeChanged(ThemeEventArgs e)
        {
            ThemeChanged?.Invoke(this, e);
        }
        #endregion
        
        #region Property Changed Event
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When no name is passed, CallerMemberName supplies the calling member's name; DarkThemeOn
        /// passes its own name explicitly.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// The first read constructs the manager, which loads resources into Application.Current
        /// and creates an Application if none exists; every later read returns that same object.
        /// </summary>
        public static ThemeManager Instance
        {
            get
            {
                if (_themeManager == null)
                {
                    _themeManager = new ThemeManager();
                }
                return _themeManager;
            }
        }

        public Theme DarkThemeOn
        {
            get => _darkThemeOn;
            // There is no equality check, so assigning the current value again still re-pairs all
            // 61,206 keys and raises both events.
            set
            {
                _darkThemeOn = value;
                ApplyNewTheme(_application);
                OnThemeChanged(new ThemeEventArgs {CurrentTheme = value});
                NotifyPropertyChanged("DarkThemeOn");
            }
        }

        /// <summary>
        /// The application's top-level Resources; the control constructors search its
        /// MergedDictionaries for their style keys, and it is null until ApplyTheme has run.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "It is ok to not be static")]
        internal ResourceDictionary StylesDictionary => _application?.Resources;

        /// <summary>
        /// Adds five dictionaries by absolute pack URI into the VideoOS.Platform assembly, after
        /// the ones ApplyTheme merged; in WPF a later merged dictionary wins when a key is looked
        /// up, so these entries take precedence over same-named keys added earlier.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "It is ok to not be static")]
        private void LoadStyles()
        {
            _application.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/VideoOS.Platform;component/UI/Styles/ButtonStyles.xaml", UriKind.RelativeOrAbsolute) });
            _application.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/VideoOS.Platform;component/UI/Styles/CheckBoxStyles.xaml", UriKind.RelativeOrAbsolute) });
            _application.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/VideoOS.Platform;component/UI/Styles/TextBlockStyles.xaml", UriKind.RelativeOrAbsolute) });
            _application.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/VideoOS.Platform;component/UI/Styles/ToggleButtonStyles.xaml", UriKind.RelativeOrAbsolute) });
            // StylesDictionary is _application.Resources, so this adds to the same collection as
            // the four lines above.
            StylesDictionary.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/VideoOS.Platform;component/UI/Styles/CustomControlsStyles.xaml", UriKind.RelativeOrAbsolute) });
        }
        
        /// <summary>
        /// Writes the brush ramps, merges the style dictionaries and builds the theme pairing, into
        /// current or, when current is null, into a newly created Application.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)", Justification = "It is not needed to have string format here")]
        public void ApplyTheme(Application current)
        {
            if (current == null)
            {
                // Constructing an Application makes it Application.Current, which the next line
                // reads; OnExplicitShutdown keeps it running after its windows close.
                var _tempApp = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown }; //set application here in case does not exist
                current = Application.Current;
            }
            //Save application to static
            _application = current;

            // All writes below happen between this BeginInit and the EndInit at the end; an
            // exception in between leaves the dictionary without its EndInit.
            current.Resources.BeginInit();

            // The OEM resources are cast to string and parsed as "hue,saturation,lightness"; a
            // null value fails in Split and a non-string value fails at the cast.
            var oemResourceManager = new OemResourceManager();
            var primaryColor = (string)oemResourceManager.GetOemResource("Primary_Color");
            var accentColor = (string)oemResourceManager.GetOemResource("Accent_Color");

            // Index i is the lightness percentage: VideoOSBrushP40 is the primary hue and
            // saturation at 40% lightness. Each ramp stores 101 keys, 0 through 100.
            for (int i = 0; i <= 100; i++)
                current.Resources[$"VideoOSBrushP{i}"] = ConvertHSLToColor(primaryColor, i);

            for (int i = 0; i <= 100; i++)
                current.Resources[$"VideoOSBrushA{i}"] = ConvertHSLToColor(accentColor, i);
            
            // The D, C, W and N ramps use fixed hue and saturation strings; as in every ramp, the
            // third number is parsed but replaced by i.
            for (int i = 0; i <= 100; i++)
                current.Resources[$"VideoOSBrushD{i}"] = ConvertHSLToColor("360,93,49", i);

            for (int i = 0; i <= 100; i++)
                current.Resources[$"VideoOSBrushC{i}"] = ConvertHSLToColor("109,95,45", i);

            for (int i = 0; i <= 100; i++)
                current.Resources[$"VideoOSBrushW{i}"] = ConvertHSLToColor("21,100,68", i);

            for (int i = 0; i <= 100; i++)
                current.Resources[$"VideoOSBrushN{i}"] = ConvertHSLToColor("198,15,13", i);


            // GetCallingAssembly names the assembly of ApplyTheme's caller, so when another
            // assembly calls this public method directly, these relative URIs are resolved inside
            // that caller's assembly.
            current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"/{System.Reflection.Assembly.GetCallingAssembly().GetName().Name};component/UI/BaseResources.xaml", UriKind.RelativeOrAbsolute) });
            current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"/{System.Reflection.Assembly.GetCallingAssembly().GetName().Name};component/UI/Styles/ButtonStyles.xaml", UriKind.RelativeOrAbsolute) });
            current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"/{System.Reflection.Assembly.GetCallingAssembly().GetName().Name};component/UI/Styles/CheckBoxStyles.xaml", UriKind.RelativeOrAbsolute) });
            current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"/{System.Reflection.Assembly.GetCallingAssembly().GetName().Name};component/UI/Styles/TextBlockStyles.xaml", UriKind.RelativeOrAbsolute) });
            current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"/{System.Reflection.Assembly.GetCallingAssembly().GetName().Name};component/UI/Styles/ToggleButtonStyles.xaml", UriKind.RelativeOrAbsolute) });
            current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"/{System.Reflection.Assembly.GetCallingAssembly().GetName().Name};component/UI/Styles/PathStyles.xaml", UriKind.RelativeOrAbsolute) });
            current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"/{System.Reflection.Assembly.GetCallingAssembly().GetName().Name};component/UI/Styles/RadioButtonStyles.xaml", UriKind.RelativeOrAbsolute) });
            current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"/{System.Reflection.Assembly.GetCallingAssembly().GetName().Name};component/UI/Styles/CustomControlsStyles.xaml", UriKind.RelativeOrAbsolute) });
            current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"/{System.Reflection.Assembly.GetCallingAssembly().GetName().Name};component/UI/Styles/IconImageStyles.xaml", UriKind.RelativeOrAbsolute) });
            current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"/{System.Reflection.Assembly.GetCallingAssembly().GetName().Name};component/UI/Styles/LabelStyles.xaml", UriKind.RelativeOrAbsolute) });
            current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri($"/{System.Reflection.Assembly.GetCallingAssembly().GetName().Name};component/UI/Styles/TabControlStyles.xaml", UriKind.RelativeOrAbsolute) });

            // Must follow the ramp loops, because the pairing copies brushes that those loops
            // created.
            SetChangableThemeColors(DarkThemeOn);

            current.Resources.EndInit();
        }

        /// <summary>
        /// The pairing writes to the stored _application, whatever application is passed here; the
        /// DarkThemeOn setter passes _application itself.
        /// </summary>
        public void ApplyNewTheme(Application current)
        {
            //Application should not be null, only changing the whole dictionary, not applying default brushes again
            if (current == null)
                return;
            current.Resources.BeginInit();

            SetChangableThemeColors(DarkThemeOn);

            current.Resources.EndInit();
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        internal static void SetChangableThemeColors(Theme theme)
        {
            for (int k = 0; k <= 100; k++)
            {
                // The downward count has no effect on the result, because each key is written
                // exactly once per call.
                for (int kIn = 100; kIn >= 0; kIn--)
                {
                    if (theme == Theme.Dark)
                    {
                        _application.Resources[$"VideoOSBrushN{k}N{kIn}"] = _application.Resources[$"VideoOSBrushN{kIn}"];
                        _application.Resources[$"VideoOSBrushP{k}P{kIn}"] = _application.Resources[$"VideoOSBrushP{kIn}"];
                        _application.Resources[$"VideoOSBrushA{k}A{kIn}"] = _application.Resources[$"VideoOSBrushA{kIn}"];
                        _application.Resources[$"VideoOSBrushW{k}W{kIn}"] = _application.Resources[$"VideoOSBrushW{kIn}"];
                        _application.Resources[$"VideoOSBrushD{k}D{kIn}"] = _application.Resources[$"VideoOSBrushD{kIn}"];
                        _application.Resources[$"VideoOSBrushC{k}C{kIn}"] = _application.Resources[$"VideoOSBrushC{kIn}"];
                    }
                    else
                    {
                        _application.Resources[$"VideoOSBrushN{k}N{kIn}"] = _application.Resources[$"VideoOSBrushN{k}"];
                        _application.Resources[$"VideoOSBrushP{k}P{kIn}"] = _application.Resources[$"VideoOSBrushP{k}"];
                        _application.Resources[$"VideoOSBrushA{k}A{kIn}"] = _application.Resources[$"VideoOSBrushA{k}"];
                        _application.Resources[$"VideoOSBrushW{k}W{kIn}"] = _application.Resources[$"VideoOSBrushW{k}"];
                        _application.Resources[$"VideoOSBrushD{k}D{kIn}"] = _application.Resources[$"VideoOSBrushD{k}"];
                        _application.Resources[$"VideoOSBrushC{k}C{kIn}"] = _application.Resources[$"VideoOSBrushC{k}"];
                    }
                }
            }
        }

        /// <summary>
        /// Uses only the hue and saturation from the string and takes light as the lightness
        /// percentage. For example, "198,15,13" with light 60 becomes HSL(198, 0.15, 0.60); FromRgb
        /// produces a fully opaque color.
        /// </summary>
        internal System.Windows.Media.SolidColorBrush ConvertHSLToColor(string baseHslColor, int light)
        {
            var hslArray = StringArrayToHsl(baseHslColor);

            var rgb = ColorConverter.HSLToRGB(new ColorConverter.HSL(hslArray[0], hslArray[1] / 100f, light / 100f));
            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(rgb.R, rgb.G, rgb.B));
        }

        /// <summary>
        /// "360,93,49" yields [360, 93, 49]. With fewer than three comma-separated parts, indexing
        /// throws IndexOutOfRangeException; a part that does not parse becomes 0, because TryParse
        /// sets its out value to 0 on failure, while surrounding spaces are accepted.
        /// </summary>
        private int[] StringArrayToHsl(string baseHslColor)
        {
            var stringArray = baseHslColor.Split(',');
            int hue = 0;
            int.TryParse(stringArray[0], out hue);
            int saturation = 0;
            int.TryParse(stringArray[1], out saturation);
            int light = 0;
            int.TryParse(stringArray[2], out light);
            return new int[] { hue, saturation, light };
        }

    }
}
