/*
 * Wraps a list of Sequence objects, written as repeated Sequence elements with no wrapper, built
 * from loosely typed sequence data.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class Sequences
  {
    public const string SequencesName = "Sequence";

    [XmlElement(SequencesName)]
    public List<Sequence> SequenceList { get; set; }

    public Sequences()
    {
      InternalInit();
    }
    public Sequences(IEnumerable<object> datas)
    {
      InternalInit();
      InitFrom(datas);
    }

    private void InternalInit()
    {
      SequenceList = new List<Sequence>();
    }
    /// <summary>
    /// Appends without clearing. Each element is cast to SequenceData, so any other type throws
    /// InvalidCastException.
    /// </summary>
    public void InitFrom(IEnumerable<object> datas)
    {
      foreach (SequenceData data in datas)
      {
        SequenceList.Add(new Sequence(data));
      }
    }
  }
}
