/*
 * Collects numbered lines of site information into three sections (address, admins, additional)
 * and renders them as one text block each time BasicSiteInformation is read. Callers add lines
 * with the Add methods, where the order argument sets each line's position within its section. The
 * getter walks the sections in a fixed order and ends with a management title that has no lines
 * under it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VideoOS.Administration.Controls
{
 public class BasicSiteInformationFormatHelper
 {
  private Dictionary<int, string> _address = new Dictionary<int, string>();
  private Dictionary<int, string> _admins = new Dictionary<int, string>();
  private Dictionary<int, string> _additional = new Dictionary<int, string>();
  private string basicSiteInformation = string.Empty;

  public string BasicSiteInformation
  {
   get
   {
    // Rebuilt from scratch on every read. Each title sits on its own line, its entries follow one
    // per line, and the extra newline leaves a blank line before the next title.
    basicSiteInformation = Properties.Forms.SiteInfo_Address;
    basicSiteInformation = CreateBasicSiteInfoString(_address, basicSiteInformation);
    basicSiteInformation += Environment.NewLine;
    basicSiteInformation = CreateSectionTitleString(basicSiteInformation, Properties.Forms.SiteInfo_Admins);
    basicSiteInformation = CreateBasicSiteInfoString(_admins, basicSiteInformation);
    basicSiteInformation += Environment.NewLine;
    basicSiteInformation = CreateSectionTitleString(basicSiteInformation, Properties.Forms.SiteInfo_Additional);
    basicSiteInformation = CreateBasicSiteInfoString(_additional, basicSiteInformation);
    basicSiteInformation += Environment.NewLine;
    basicSiteInformation = CreateSectionTitleString(basicSiteInformation, Properties.Forms.SiteInfo_Management);

    return basicSiteInformation;
   }
  }

  public void AddAddress(string value, int order)
  {
   // A repeated order replaces the earlier value rather than adding a second line; the same holds
   // for the other Add methods.
   _address[order] = value;
  }

  public void AddAdmin(string value, int order)
  {
   _admins[order] = value;
  }

  public void AddAdditional(string value, int order)
  {
   _additional[order] = value;
  }

  private static string CreateBasicSiteInfoString(Dictionary<int, string> informationByTypeList, string basicSiteInfo)
  {
   // Sorted by key, so AddAdmin("b", 2) then AddAdmin("a", 1) renders "a" above "b"; gaps between
   // keys leave no blank lines.
   foreach (var info in informationByTypeList.OrderBy(i => i.Key).Select(i => i.Value).ToList())
   {
    basicSiteInfo = string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", basicSiteInfo, Environment.NewLine, info);
   }
   return basicSiteInfo;
  }

  private static string CreateSectionTitleString(string basicSiteInfo, string section)
  {
   return string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", basicSiteInfo, Environment.NewLine, section);
  }
 }
}
