/*
 * Snap-line service. The Get methods take a coordinate plus a control to leave out of the match,
 * and the Show and Clear methods display or remove lines.
 */
namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons
{
    public interface ISnapLineController
    {
        int GetHorizontalSnapLine(int yPosition, object excludeUserControl);
        int GetVerticalSnapLine(int xPosition, object excludeUserControl);
        void ShowHorizontalSnapLine(int yPosition);
        void ShowVerticalSnapLine(int xPosition);
        void ClearSnapLines();
    }
}
