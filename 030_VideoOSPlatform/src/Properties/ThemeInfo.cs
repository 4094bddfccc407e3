using System.Windows;

// The default styles of this assembly's controls are in Themes/Generic.xaml of this assembly
// (src/Themes/Generic.xaml); there are no per-theme dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
