/*
 * Chooses JSON when dataType contains lowercase "json" (the test is case-sensitive), otherwise
 * XML, which includes null or blank input.
 */
using System;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.Serializers
{
  public static class MessageTypeFactory
  {
    public static T Create<T>(string dataType,
      Func<T> onJson,
      Func<T> onXml)
    {
      var filePath = !string.IsNullOrWhiteSpace(dataType) && dataType.Contains("json");
      if (filePath)
      {
        return onJson();
      }
      return onXml();
    }

    [ExcludeFromCodeCoverage]
    public static MessageTypes GetMessageType(string dataType) =>
      Create(dataType, () => MessageTypes.Json, () => MessageTypes.Xml);
  }
}
