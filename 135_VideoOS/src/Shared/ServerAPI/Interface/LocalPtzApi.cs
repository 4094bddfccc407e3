namespace VideoOS.Shared.ServerAPI.Interface
{
    using System;
    using System.ComponentModel;

    #region Update
    /// <summary>
    /// Update Preset Name
    /// </summary>
    public delegate void UpdatePresetNameCompletedEventHandler(Object sender, AsyncCompletedEventArgs e);

    /// <summary>
    /// Update preset Position
    /// </summary>
    public delegate void UpdatePresetPositionCompletedEventHandler(Object sender, AsyncCompletedEventArgs e);
    #endregion
}
