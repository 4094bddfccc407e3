/*
 * Maps the player's enums onto the renderer toolkit's and back, one member at a time through
 * switch statements. Every switch has a default arm, so a value that is not listed never throws:
 * an unknown move becomes Home, an unknown availability becomes Available, an unknown acceleration
 * becomes None and an unknown deinterlace mode becomes Default. Only ToConnectionState converts by
 * casting instead of by name.
 */
using VideoOS.Toolkit;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Util
{
    /// <summary>
    /// Conversions between the player's values and the renderer toolkit's.
    /// </summary>
    internal static class ToolkitExtensions
    {
        /// <summary>
        /// Player to toolkit. The eight directions map by name, and In and Out become ZoomIn and
        /// ZoomOut. Any other action becomes Home rather than an error.
        /// </summary>
        public static IDigitalZoomController.MoveCommand ToMoveCommand(this PtzMoveAction action)
        {
            switch (action)
            {
                case PtzMoveAction.UpLeft: return IDigitalZoomController.MoveCommand.UpLeft;
                case PtzMoveAction.Up: return IDigitalZoomController.MoveCommand.Up;
                case PtzMoveAction.UpRight: return IDigitalZoomController.MoveCommand.UpRight;
                case PtzMoveAction.Left: return IDigitalZoomController.MoveCommand.Left;
                case PtzMoveAction.Right: return IDigitalZoomController.MoveCommand.Right;
                case PtzMoveAction.DownLeft: return IDigitalZoomController.MoveCommand.DownLeft;
                case PtzMoveAction.Down: return IDigitalZoomController.MoveCommand.Down;
                case PtzMoveAction.DownRight: return IDigitalZoomController.MoveCommand.DownRight;
                case PtzMoveAction.In: return IDigitalZoomController.MoveCommand.ZoomIn;
                case PtzMoveAction.Out: return IDigitalZoomController.MoveCommand.ZoomOut;
                default: return IDigitalZoomController.MoveCommand.Home;
            }
        }

        /// <summary>
        /// Toolkit to player. Six failure reasons map by name. Any other availability is treated as
        /// Available, so a reason the toolkit adds later would show as an available image.
        /// </summary>
        public static ImageAvailabilityStatus ToImageAvailabilityStatus(this IRendererToolkit.DataAvailability availability)
        {
            switch (availability)
            {
                case IRendererToolkit.DataAvailability.NoData: return ImageAvailabilityStatus.NoData;
                case IRendererToolkit.DataAvailability.BlankFiller: return ImageAvailabilityStatus.BlankFiller;
                case IRendererToolkit.DataAvailability.BeforeDatabaseStart: return ImageAvailabilityStatus.BeforeDatabaseStart;
                case IRendererToolkit.DataAvailability.AfterDatabaseEnd: return ImageAvailabilityStatus.AfterDatabaseEnd;
                case IRendererToolkit.DataAvailability.InGap: return ImageAvailabilityStatus.InGap;
                case IRendererToolkit.DataAvailability.DecodingFailed: return ImageAvailabilityStatus.DecodingFailed;
                default: return ImageAvailabilityStatus.Available;
            }
        }

        /// <summary>
        /// Only Intel and NVIDIA are told apart; every other toolkit type reports None.
        /// </summary>
        public static HardwareAcceleration ToHardwareAcceleration(this IRendererToolkit.HardwareAccelerationType type)
        {
            switch (type)
            {
                case IRendererToolkit.HardwareAccelerationType.Intel: return HardwareAcceleration.Intel;
                case IRendererToolkit.HardwareAccelerationType.NVIDIA: return HardwareAcceleration.NVIDIA;
                default: return HardwareAcceleration.None;
            }
        }

        /// <summary>
        /// Player to toolkit. The toolkit's Default covers the player's Default and any value that
        /// is not listed.
        /// </summary>
        public static IImageRenderingParameters.DeinterlaceMode ToDeinterlaceMode(this DeinterlaceMode mode)
        {
            switch (mode)
            {
                case DeinterlaceMode.BobTop: return IImageRenderingParameters.DeinterlaceMode.BobTop;
                case DeinterlaceMode.BobBottom: return IImageRenderingParameters.DeinterlaceMode.BobBottom;
                case DeinterlaceMode.ContentAdaptiveVerticalTemporal: return IImageRenderingParameters.DeinterlaceMode.ContentAdaptiveVerticalTemporal;
                default: return IImageRenderingParameters.DeinterlaceMode.Default;
            }
        }

        public static ConnectionState ToConnectionState(this IRendererToolkit.SourceState state, IRendererToolkit.SourceStateFlags flags)
        {
            // Both casts go by numeric value, not by name. ConnectionStateState must therefore
            // keep the numbers of SourceState, and ConnectionStateFlags the bits of
            // SourceStateFlags. For example, a state with value 2 arrives as whatever
            // ConnectionStateState has at 2.
            return new ConnectionState((ConnectionStateState)state, (ConnectionStateFlags)flags);
        }
    }
}
