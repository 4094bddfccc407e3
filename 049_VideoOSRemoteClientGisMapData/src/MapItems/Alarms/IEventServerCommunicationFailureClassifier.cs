namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    public interface IEventServerCommunicationFailureClassifier
    {
    }
}
