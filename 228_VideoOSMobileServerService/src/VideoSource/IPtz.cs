using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform;
using System.Collections.Generic;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal interface IPtz
    {
        /// <summary>
        /// Moves the camera in one step or by a gesture.
        /// </summary>
        void Move(PtzParamsHelper.PtzMoves move);

        void Move(PtzParamsHelper.PtzGestureMove gestureMove);

        /// <summary>
        /// Moves PTZ to a preset referenced by name
        /// </summary>
        /// <param name="preset">name of the PTZ preset to move the camera to</param>
        bool ApplyPreset(string preset);

        /// <summary>
        /// Updates the collection of presents from the database
        /// </summary>
        List<Item> Presets { get; }
    }
}
