using System;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Common.Utils
{
    /// <summary>
    /// Internal tools to look up and handle video buffering values.
    /// </summary>
    public class VideoBufferValues
    {
        /// <summary>
        /// Return currently selected buffer value as an option value.
        /// </summary>
        public static OptionVideoBuffer CurrentVideoBufferOptionValue()
        {
            IOptionManager optionManager = Application.ControllerManager.ApplicationController.OptionManager;

            if (optionManager != null)
            {
                // Falls back to Standard when there is no option manager, or the option is missing
                // or of another type.
                if (optionManager.GetOption(OptionId.VideoBuffer) is Data.Options.EnumOption optionVBValue)
                {
                    if (optionVBValue.Value is OptionVideoBuffer ovb)
                    {
                        return ovb;
                    }
                }
            }

            return OptionVideoBuffer.Standard;
        }

        /// <summary>
        /// Returns the video buffering priority for the currently selected '<see cref="OptionVideoBuffer"/>' value.
        /// </summary>
        /// <param name="usage"><see cref="FindBufferPriorityUsage"/></param>
        /// <returns>The priority.</returns>
        public static int FindBufferingPriority(FindBufferPriorityUsage usage)
        {
            OptionVideoBuffer buff = CurrentVideoBufferOptionValue();
            return FindBufferingPriority(buff, usage);
        }

        /// <summary>
        /// Returns the (incremental) video buffering priority for a given '<see cref="OptionVideoBuffer"/>'.
        /// </summary>
        /// <remarks>See code for exact value of returned integers.</remarks>
        /// <param name="option"><see cref="OptionVideoBuffer"/></param>
        /// <param name="usage"><see cref="FindBufferPriorityUsage"/></param>
        /// <returns>The priority.</returns>
        public static int FindBufferingPriority(OptionVideoBuffer option, FindBufferPriorityUsage usage)
        {
            switch (option)
            {
                // Lower values buffer less; the ranking runs from Low at 0 to High at 6.
                case OptionVideoBuffer.Low: return 0;
                case OptionVideoBuffer.Medium_1: return 1;
                case OptionVideoBuffer.Medium_2: return 2;
                case OptionVideoBuffer.Medium_3: return 3;
                case OptionVideoBuffer.Medium_4: return 4;
                case OptionVideoBuffer.Medium_5: return 5;
                case OptionVideoBuffer.High: return 6;

                // Standard has no priority of its own. Only PropertyPane maps it to 0; the default
                // usage throws.
                case OptionVideoBuffer.Standard:
                    if (usage == FindBufferPriorityUsage.ImageViewer)
                    {
                        throw new ArgumentOutOfRangeException(nameof(option), "Standard value not supported as priority for buffering.");
                    }
                    else if (usage == FindBufferPriorityUsage.PropertyPane)
                    {
                        return 0;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(usage), "Unkown FindBufferPriorityUsage used. Correct priority cannot be found.");
                    }

                // Any enum value not listed here throws, so a new OptionVideoBuffer member needs a
                // case added.
                default: throw new ArgumentOutOfRangeException(nameof(option), "Unknown value not supported as priority for buffering.");
            }
        }
    }
}
