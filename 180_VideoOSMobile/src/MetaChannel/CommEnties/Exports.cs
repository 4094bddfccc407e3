/*
 * Wraps a list of Export objects so XmlSerializer writes them as repeated Export elements. The
 * list is built from a loosely typed sequence of export entries.
 */
using IExportEntry = VideoOS.Mobile.Portable.MetaChannel.CommEntries.IExportEntry;
using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class Exports
  {
    public const string ExportName = "Export";

    public Exports()
    {
      //System requires
      InternalInit();
    }
    public Exports(IEnumerable<object> datas)
    {
      InternalInit();
      InitFrom(datas);
    }
    /// <summary>
    /// No wrapper element is written; each export becomes a sibling Export element under the
    /// parent.
    /// </summary>
    [XmlElement(ExportName)]
    public List<Export> ExportsList { get; set; }

    private void InternalInit()
    {
      ExportsList = new List<Export>();
    }
    /// <summary>
    /// Appends to the current list without clearing it. Every element is cast to IExportEntry, so
    /// an element of another type throws InvalidCastException. A null element throws inside
    /// Export.InitFrom. Exports are built with the default mask 0, so their hash fields stay unset.
    /// </summary>
    public void InitFrom(IEnumerable<object> datas)
    {
      foreach (IExportEntry entry in datas)
      {
        ExportsList.Add(new Export(entry));
      }
    }
  }
}
