using System.Windows.Markup;

namespace VideoOS.RemoteClient.UI.Common.WPF.Utils.Culture
{
    /// <summary>
    /// The language of the client's user interface as WPF names it (the Language of its elements); the
    /// application sets it from the selected language when it starts.
    /// </summary>
    public static class LanguageUtility
    {
        public static XmlLanguage SelectedLanguageName { get; set; } = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentUICulture.Name);
    }
}
