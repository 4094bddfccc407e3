// ==== MAJOR OEMING NOTES - READ THIS =======================================
// • If you change any fields or properties in this file, you MUST update
//   the Mobile Oem Names.cs file with the same change.
// • If you add a new Names field in this file, you MUST add a Names field
//   in the Mobile's Names.cs file.
// • In the TrayController there are a static and a non-static Names
//   definitions. This is intentional so we seperate the the static and
//   non-static members.
// ==== END NOTES =============================================

using VideoOS.Mobile.TrayController.Resources;

namespace VideoOS.Mobile.TrayController.Oem
{
    internal class NamesStatic
    {
        /// <summary>
        /// Joins the short company name and the localized application name with one space. Names
        /// here is the TrayController's copy, which must match the Mobile one.
        /// </summary>
        public static string GetFullApplicationName()
        {
            return $"{Names.CompanyShortName} {Strings.APPLICATIONNAME}";
        }

    } //NamesStatic
}//VideoOS.Mobile.TrayController.Oem
