/*
 * Names the two sources an image can come from: embedded data or a path.
 */
namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel
{
    public enum ImageLocation
{
    Embedded,
    FromPath
}
}
