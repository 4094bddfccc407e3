// Completion arguments named by the asynchronous delegates of the recorder status service clients
// (Status/RecorderStatusServiceRef.cs). This assembly holds the delegates only, not the clients
// that raise them, so the arguments carry no results.
namespace VideoOS.Common.Proxy.Recorder.Status {
    public partial class StartStatusSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal StartStatusSessionCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetStatusCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetVersionCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

}

namespace VideoOS.Common.Proxy.Recorder.Status2 {
    public partial class StartStatusSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal StartStatusSessionCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetStatusCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetVersionCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetCurrentHardwareStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetCurrentHardwareStatusCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetCurrentDeviceStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetCurrentDeviceStatusCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetRecorderStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetRecorderStatusCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetRecordingStorageStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetRecordingStorageStatusCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetArchiveStorageStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetArchiveStorageStatusCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetVideoDeviceStatisticsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetVideoDeviceStatisticsCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetAudioDeviceStatisticsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetAudioDeviceStatisticsCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetMetadataDeviceStatisticsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetMetadataDeviceStatisticsCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

}
