using System.Globalization;
using System.Linq;
using VideoOS.Common.Controls.Reporting;

namespace VideoOS.Administration.WpfControls.Wizards.Common.Utils;

/// <summary>
/// The fonts of the wizards' PDF reports: whether a text is in a CJK language, and the report's
/// built-in CJK font family for a culture.
/// </summary>
public static class FontsHelper
{
    /// <summary>True when the text holds Japanese kana, Korean hangul or CJK ideographs.</summary>
    public static bool IsCjkLanguage(string text)
    {
        return text != null && text.Any(c =>
            (c >= '\u3040' && c <= '\u30FF') || (c >= '\u3400' && c <= '\u4DBF') ||
            (c >= '\u4E00' && c <= '\u9FFF') || (c >= '\u1100' && c <= '\u11FF') || (c >= '\uAC00' && c <= '\uD7AF'));
    }

    /// <summary>
    /// The CJK font family (by name, as the report's page settings take it) of the culture's
    /// language: Korean, traditional or simplified Chinese, else Japanese.
    /// </summary>
    public static string GetCjkFontFamily(CultureInfo culture)
    {
        switch (culture.TwoLetterISOLanguageName)
        {
            case "ko":
                return CjkFontFamily.HanyangSystemsGothicMedium.ToString();
            case "zh":
                return culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") || culture.Name.EndsWith("MO") || culture.Name.Contains("Hant")
                    ? CjkFontFamily.MonotypeHeiMedium.ToString()
                    : CjkFontFamily.SinoTypeSongLight.ToString();
            default:
                return CjkFontFamily.HeiseiKakuGothicW5.ToString();
        }
    }
}
