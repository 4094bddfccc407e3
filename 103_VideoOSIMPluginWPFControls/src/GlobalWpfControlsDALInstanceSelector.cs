using System;

using VideoOS.IM.Common.Service.Abstractions;

namespace VideoOS.IM.Plugin.WPFControls
{
    /// <summary>
    /// Class used to get current DAL instance.
    /// </summary>
    public class GlobalWpfControlsDALInstanceSelector
    {

        /// <summary>
        /// This stays null until some caller assigns it. Invoking it before then throws
        /// NullReferenceException.
        /// </summary>
        public static Func<ADtoDAL> GetDtoDALImplementation;
    }
}
