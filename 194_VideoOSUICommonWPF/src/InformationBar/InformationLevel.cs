/*
 * Lists four levels, numbered 0 to 3 in declaration order.
 */
namespace VideoOS.UI.Common.WPF.InformationBar;

public enum InformationLevel
{
    Information,
    Warning,
    Error,
    Confirmation
}
