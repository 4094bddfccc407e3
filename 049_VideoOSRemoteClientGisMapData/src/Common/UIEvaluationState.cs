namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// How the user interface shows a map item's state (the access unit marker shows the unit's label while it is Normal).
    /// </summary>
    public enum UIEvaluationState
    {
        Normal
    }
}
