/*
 * Wraps one SlideData for binding: each editable property reads and writes straight through to it
 * and raises PropertyChanged when the value changes. Colors are kept in SlideData as strings and
 * mapped on read to entries of a fixed per-instance palette. Unmatched colors fall back to white
 * for text and black for background, and durations are offered as 1 to 10. The parameterless
 * constructor fills a fresh SlideData with defaults. The SlideData overload runs it and then swaps
 * in the given data, so that data's values are the ones shown.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.UI.Common.WPF.VideoText
{
    public class SlideViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as a new SlideData so the constructor's default setters have something to write
        /// into.
        /// </summary>
        private SlideData _slideData = new SlideData();
        private ICollection<VideoOSActionBase> _rowActions;
        /// <summary>
        /// Set by BuildDefinedBrushes to palette members and used as fallbacks when a stored color
        /// has no palette entry.
        /// </summary>
        private SlideColor _foregroundDefault;
        private SlideColor _backgroundDefault;
        private bool _isReadOnly;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<SlideColor> DefinedBrushes { get; private set; }

        public ObservableCollection<int> DefinedDurations { get; private set; }

        /// <summary>
        /// Swapping the data raises no PropertyChanged for any of the properties that read from it.
        /// </summary>
        public SlideData SlideData
        {
            get
            {
                return _slideData;
            }

            set
            {
                _slideData = value;
            }
        }

        public bool IsValid
        {
            // False while the text still equals the placeholder, as after construction or
            // ResetText.
            get { return Text != resources.Strings.VideoTextDefault; }
        }

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }

            set
            {
                if (_isReadOnly != value)
                {
                    _isReadOnly = value;
                    FirePropertyChangedEvent("IsReadOnly");
                }
            }
        }

        /// <summary>
        /// Kept in SlideData, so the numbered name set by the list control travels with the slide's
        /// data.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _slideData.DisplayName;
            }

            set
            {
                if (_slideData.DisplayName != value)
                {
                    _slideData.DisplayName = value;
                    FirePropertyChangedEvent("DisplayName");
                }
            }
        }

        public string Text
        {
            get
            {
                return _slideData.Text;
            }

            set
            {
                if (_slideData.Text != value)
                {
                    _slideData.Text = value;
                    FirePropertyChangedEvent("Text");
                }
            }
        }

        public FontFamily FontFamily
        {
            get
            {
                // A new FontFamily is built from the stored name on every read; the setter
                // compares by Source name, so assigning an equal family raises nothing.
                return new FontFamily(_slideData.FontFamilyName);
            }

            set
            {
                if (_slideData.FontFamilyName != value.Source)
                {
                    _slideData.FontFamilyName = value.Source;
                    FirePropertyChangedEvent("FontFamily");
                }
            }
        }

        public double FontSize
        {
            get
            {
                return _slideData.FontSize;
            }

            set
            {
                if (_slideData.FontSize != value)
                {
                    _slideData.FontSize = value;
                    FirePropertyChangedEvent("FontSize");
                }
            }
        }

        public SlideColor BackgroundBrush
        {
            get
            {
                // Parses the stored string, e.g. "#FFFF0000" maps to the Red entry, while a valid
                // color outside the palette, such as "#FF123456", returns the black default
                // instead.
                Color color = (Color)ColorConverter.ConvertFromString(_slideData.BackgroundColor);
                return FindDefinedBrush(color, _backgroundDefault);
            }

            set
            {
                // Invariant formatting gives the #AARRGGBB form, e.g. #FFFFFFFF for white, which
                // the getter parses back; unlike most setters this one raises PropertyChanged even
                // when the color is unchanged.
                _slideData.BackgroundColor = value.SolidColorBrush.Color.ToString(CultureInfo.InvariantCulture);
                FirePropertyChangedEvent("BackgroundBrush");
            }
        }

        public SlideColor ForegroundBrush
        {
            get
            {
                Color color = (Color)ColorConverter.ConvertFromString(_slideData.ForegroundColor);
                // Same lookup as BackgroundBrush, but unmatched colors fall back to the white
                // entry.
                return FindDefinedBrush(color, _foregroundDefault);
            }

            set
            {
                _slideData.ForegroundColor = value.SolidColorBrush.Color.ToString(CultureInfo.InvariantCulture);
                FirePropertyChangedEvent("ForegroundBrush");
            }
        }

        public int Duration
        {
            get
            {
                return _slideData.Duration;
            }

            set
            {
                if (_slideData.Duration != value)
                {
                    _slideData.Duration = value;
                    FirePropertyChangedEvent("Duration");
                }
            }
        }

        /// <summary>
        /// Filled by the list control with the row's delete action; replaced only when a different
        /// collection instance is assigned.
        /// </summary>
        public ICollection<VideoOSActionBase> RowActions
        {
            get
            {
                return _rowActions;
            }

            set
            {
                if (_rowActions != value)
                {
                    _rowActions = value;
                    FirePropertyChangedEvent("RowActions");
                }
            }
        }

        public SlideViewModel()
        {
            // The palette must exist before the brush setters below, since FindDefinedBrush
            // searches DefinedBrushes and the brush getters need the defaults it assigns.
            DefinedDurations = BuildDefinedDurations();
            DefinedBrushes = BuildDefinedBrushes();

            Text = resources.Strings.VideoTextDefault;
            // Takes the first family in the enumerated system fonts.
            FontFamily = Fonts.SystemFontFamilies.ToList()[0];
            FontSize = 12.0;
            BackgroundBrush = FindDefinedBrush(Colors.Black);
            ForegroundBrush = FindDefinedBrush(Colors.White);
            // 5 lies within the 1 to 10 range of DefinedDurations.
            Duration = 5;
        }

        public SlideViewModel(SlideData slideData)
            : this()
        {
            // Replaces the defaulted data written by this() without change events, so the given
            // data's values stand.
            _slideData = slideData;
        }

        public void ResetText()
        {
            Text = resources.Strings.VideoTextDefault;
        }

        private void FirePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static ObservableCollection<int> BuildDefinedDurations()
        {
            var definedDurations = new ObservableCollection<int>();
            // Ten entries, 1 through 10 inclusive.
            for (int i = 1; i <= 10; i++)
            {
                definedDurations.Add(i);
            }
            return definedDurations;
        }

        /// <summary>
        /// An instance method because it also sets the two default fields; those defaults are
        /// members of the returned palette, so fallbacks are the same instances the list holds.
        /// Each view model gets its own SlideColor objects.
        /// </summary>
        private ObservableCollection<SlideColor> BuildDefinedBrushes()
        {
            _foregroundDefault = new SlideColor()
            {
                SolidColorBrush = Brushes.White,
                ColorName = resources.Strings.White
            };
            _backgroundDefault = new SlideColor()
            {
                SolidColorBrush = Brushes.Black,
                ColorName = resources.Strings.Black
            };

            return new ObservableCollection<SlideColor>
            {
                // foreground default
                _foregroundDefault,
                new SlideColor()
                {
                    SolidColorBrush = Brushes.DarkGray,
                    ColorName = resources.Strings.DarkGray
                },
                // background default
                _backgroundDefault,
                new SlideColor()
                {
                    SolidColorBrush = Brushes.Pink,
                    ColorName = resources.Strings.Pink
                },
                new SlideColor()
                {
                    SolidColorBrush = Brushes.Red,
                    ColorName = resources.Strings.Red
                },
                new SlideColor()
                {
                    SolidColorBrush = Brushes.DarkRed,
                    ColorName = resources.Strings.DarkRed
                },
                new SlideColor()
                {
                    SolidColorBrush = Brushes.LightGreen,
                    ColorName = resources.Strings.LightGreen
                },
                new SlideColor()
                {
                    SolidColorBrush = Brushes.Green,
                    ColorName = resources.Strings.Green
                },
                new SlideColor()
                {
                    SolidColorBrush = Brushes.DarkGreen,
                    ColorName = resources.Strings.DarkGreen
                },
                new SlideColor()
                {
                    SolidColorBrush = Brushes.LightBlue,
                    ColorName = resources.Strings.LightBlue
                },
                new SlideColor()
                {
                    SolidColorBrush = Brushes.Blue,
                    ColorName = resources.Strings.Blue
                },
                new SlideColor()
                {
                    SolidColorBrush = Brushes.DarkBlue,
                    ColorName = resources.Strings.DarkBlue
                },
                new SlideColor()
                {
                    SolidColorBrush = Brushes.LightYellow,
                    ColorName = resources.Strings.LightYellow
                },
                new SlideColor()
                {
                    SolidColorBrush = Brushes.Yellow,
                    ColorName = resources.Strings.Yellow
                },
                new SlideColor()
                {
                    SolidColorBrush = Brushes.Orange,
                    ColorName = resources.Strings.Orange
                }
            };
        }

        // Find the DefinedBrushes instance that represent the color passed in as parameter
        // If it's not found, return the defaultBrush
        private SlideColor FindDefinedBrush(Color color, SlideColor defaultBrush)
        {
            return FindDefinedBrush(color) ?? defaultBrush;
        }

        // Find the DefinedBrushes instance that represent the color passed in as parameter
        // If it's not found, return null
        private SlideColor FindDefinedBrush(Color color)
        {
            // Linear scan by Color value, returning the first palette entry with an equal color.
            foreach (SlideColor brush in DefinedBrushes)
            {
                if (color == brush.SolidColorBrush.Color)
                {
                    return brush;
                }
            }
            return null;
        }
    }
}
