#pragma warning disable 1591

namespace VideoLibNet
{
    #region Using directives

    using VideoLib;

    
    #endregion
    
    /// <summary>
    /// <para>Render event callbacks implemented by <see cref="XpcoHwndHost" />.</para>
    /// </summary>
    public interface IRenderEventHandler
    {
        
        #region Methods

        /// <summary>
        /// RaiseFirstFrameRenderedEvent
        /// </summary>
        void RaiseFirstFrameRenderedEvent();
        #endregion

        #pragma warning restore 1591
    }
}
