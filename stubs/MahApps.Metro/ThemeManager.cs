// Stand-in for MahApps.Metro: themes and accents. An accent is a resource dictionary (115's
// diagnostics tool fills it with its OEM colours); changing the application's style puts the
// accent's and the theme's dictionaries into the application's merged dictionaries.
using System;
using System.Windows;

namespace MahApps.Metro
{
    public class AppTheme
    {
        public AppTheme(string name, ResourceDictionary resources)
        {
            Name = name;
            Resources = resources;
        }

        public string Name { get; }
        public ResourceDictionary Resources { get; }
    }

    public class Accent
    {
        public Accent(string name, Uri resourceAddress)
        {
            Name = name;
        }

        public string Name { get; set; }
        public ResourceDictionary Resources { get; set; }
    }

    public static class ThemeManager
    {
        static readonly AppTheme BaseLight = new AppTheme("BaseLight", new ResourceDictionary());
        static Tuple<AppTheme, Accent> current;

        /// <summary>The style last given to the application, or the light base theme with no accent.</summary>
        public static Tuple<AppTheme, Accent> DetectAppStyle(Application app)
        {
            return current ?? Tuple.Create(BaseLight, (Accent)null);
        }

        public static void ChangeAppStyle(Application app, Accent newAccent, AppTheme newTheme)
        {
            var merged = app.Resources.MergedDictionaries;
            if (current != null)
            {
                if (current.Item2?.Resources != null) merged.Remove(current.Item2.Resources);
                merged.Remove(current.Item1.Resources);
            }
            merged.Add(newTheme.Resources);
            if (newAccent?.Resources != null) merged.Add(newAccent.Resources);
            current = Tuple.Create(newTheme, newAccent);
        }
    }
}
