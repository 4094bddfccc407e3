/*
 * Declares int-backed option enums for report fonts, margins and page size. Each starts at 0, so
 * its first member (StandardFont, Helvetica, HeiseiKakuGothicW5, Normal, A4) is the default value.
 */
namespace VideoOS.Common.Controls.Reporting
{
    public enum FontType : int
    {
        StandardFont,
        SystemFont,
        CjkFont
    }

    public enum StandardFontFamily : int
    {
        Helvetica,
        Courier,
        TimesRoman,
    }

    public enum CjkFontFamily : int
    {
        HeiseiKakuGothicW5,
        HeiseiMinchoW3,
        HanyangSystemsGothicMedium,
        HanyangSystemsShinMyeongJOMedium,
        MonotypeHeiMedium,
        MonotypeSungLight,
        SinoTypeSongLight
    }

    public enum MarginSize : int
    {
        Normal,
        Narrow,
        Wide
    }

    public enum PageSize : int
    {
        A4,
        Legal,
        Letter
    }
}
