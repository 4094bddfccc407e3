/*
 * Builds a ResourceDictionary that loads the generated brushes XAML from this assembly's pack URI.
 * When a brushes object is given, it also adds each public property of that object under the
 * property's name.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Themes
{
    public static class BrushResourceFactory
    {
        public static ResourceDictionary CreateColorResourceDictionary(VideoOSBrushes brushes)
        {
            var colorsDictionary = new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/VideoOS.UI.Common.WPF;component/Themes/GeneratedBrushes.xaml")
            };

            if (brushes != null)
            {
                AddBrushesToDictionary(brushes, colorsDictionary);
            }

            return colorsDictionary;
        }

        private static void AddBrushesToDictionary(VideoOSBrushes brushes, ResourceDictionary colorsDictionary)
        {
            foreach (PropertyInfo brushProperty in brushes.GetType().GetProperties())
            {
                var brush = (Brush)brushProperty.GetValue(brushes);
                // Freezing makes the brush read-only, so it can be shared across threads. A null
                // value skips the freeze but is still added under its name.
                brush?.Freeze();

                colorsDictionary.Add(brushProperty.Name, brush);
            }
        }
    }
}
