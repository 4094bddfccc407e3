using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Callback functions
    /// </summary>
    /// <typeparam name="T">Delegate function</typeparam>
    /// <param name="responseParams">Which data is being sent with the callback</param>
    public delegate void OnResponse<in T>(T responseParams) where T : BaseCommandResponse;
}
