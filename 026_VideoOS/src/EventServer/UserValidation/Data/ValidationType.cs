namespace VideoOS.EventServer.UserValidation.Data
{
    // constants shared between client and server
    // used during serialization of events to determine how to deserialize rest of stream
    public enum ValidationType {Unknown = 0, Authenticated = 1, Denied = 2, Error = 3};
}
