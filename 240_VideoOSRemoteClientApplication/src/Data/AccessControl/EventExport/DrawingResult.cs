/*
 * Pairs the position where a drawable began with the position where it ended; the Draw methods
 * shown here return it so callers can chain the next element from EndPosition.
 */
namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport {
    public class DrawingResult {
        public DrawingResult(DrawingPosition startPosition, DrawingPosition endPosition) {
            StartPosition = startPosition;
            EndPosition = endPosition;
        }

        public DrawingPosition StartPosition {
            get; set;
        }

        public DrawingPosition EndPosition {
            get; set;
        }
    }
}
