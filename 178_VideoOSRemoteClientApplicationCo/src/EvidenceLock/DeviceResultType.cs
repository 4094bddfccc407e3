namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    /// <summary>
    /// Describes the result of the call to remote evidence lock
    /// </summary>
    public enum DeviceResultType
    {
        // Request succeeded
        Success,
        // Request succeeded with warnings
        Warning,
        // Request failed
        Error
    }


    }
