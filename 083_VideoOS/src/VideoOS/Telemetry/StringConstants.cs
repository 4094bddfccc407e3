/*
 * Holds the text sent in place of each tracked exception's real message.
 */
namespace VideoOS.Telemetry
{
  internal class StringConstants
  {
    public const string ExceptionGenericMessage = "Exception message";
  }
}
