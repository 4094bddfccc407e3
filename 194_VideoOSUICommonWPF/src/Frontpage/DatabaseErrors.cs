/*
 * Holds device and message text for a database error, which counts as recoverable unless set
 * otherwise.
 */
namespace VideoOS.UI.Common.WPF.Frontpage
{
  public class DatabaseErrors
  {
    public bool IsRecoverable { get; set; } = true;

    public string Devices { get; set; }

    public string Message { get; set; }
  }
}
