/*
 * Message id for Drarivel item change indications, with integer actions: add 0, update 1, delete
 * 2.
 */
namespace VideoOS.EventServer.GisMap.Services.Messages
{
    public static class DrarivelItemChangedIndicationMessage
    {
        public const string Id = "Server.DrarivelItemChangedIndication";

        public const int AddAction = 0;

        public const int UpdateAction = 1;

        public const int DeleteAction = 2;
    }
}
