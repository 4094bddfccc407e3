/*
 * Declares the carousel command names and the mask bits that record which carousel request
 * parameters were supplied.
 */
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
    {
    public class CarouselParamsHelper
        {
        #region Declarations

        /// <summary>
        /// Every command except Unknown (value 0) carries a Description attribute equal to its own
        /// name; Unknown has none.
        /// </summary>
        public enum CarouselCommands
            {
            Unknown= 0,
            [Description("NextCamera")]
            NextCamera=1,
            [Description("PreviousCamera")]
            PreviousCamera=2,
            [Description("PauseCarousel")]
            PauseCarousel=3,
            [Description("ResumeCarousel")]
            ResumeCarousel=4,
            }

        /// <summary>
        /// Represents a set of flags indicating significant features of specific type of objects
        /// </summary>
        public enum ParamMask : uint
            {
            Nothing = 0x00,

            VideoId = 1<<0,
            CarouselCommand = 1 << 1,

            /// <summary>
            /// Equals 1 | 2 = 3, covering both the VideoId and CarouselCommand bits.
            /// </summary>
            All = VideoId | CarouselCommand
            }

        #endregion
        }
    }
