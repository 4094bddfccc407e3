// Completion arguments named by the asynchronous delegates of the recorder command service client
// (VideoOS/Common/CommandApi/ClientProxies.cs). This assembly holds the delegates only, not the
// client that raises them, so the arguments carry no results.
namespace VideoOS.Common.Proxy.Recorder {
    public partial class GetRetentionTimeLimitCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Passes the three completion values straight to AsyncCompletedEventArgs, which exposes
        /// them as Error, Cancelled and UserState.
        /// </summary>
        internal GetRetentionTimeLimitCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class GetVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Because the constructor is internal, only code in this assembly can create these
        /// arguments; handlers only read them.
        /// </summary>
        internal GetVersionCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class InputGetStateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// A null exception with cancelled set to false marks a call that finished normally.
        /// </summary>
        internal InputGetStateCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class IsManualRecordingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// When the exception is set, RaiseExceptionIfNecessary on the base throws it wrapped in a
        /// TargetInvocationException.
        /// </summary>
        internal IsManualRecordingCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class JPEGGetAtCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// With no exception but cancelled set to true, RaiseExceptionIfNecessary throws
        /// InvalidOperationException instead.
        /// </summary>
        internal JPEGGetAtCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class JPEGGetAtOrAfterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The base checks the exception before the cancelled flag, so a call that both failed and
        /// was cancelled reports the failure.
        /// </summary>
        internal JPEGGetAtOrAfterCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class JPEGGetAtOrBeforeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// userState is whatever object the caller supplied when starting the call, and it is
        /// handed back as given so that concurrent calls can be told apart.
        /// </summary>
        internal JPEGGetAtOrBeforeCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class JPEGGetLiveCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// No fields are declared here; because the class is partial, other declarations of it can
        /// add members.
        /// </summary>
        internal JPEGGetLiveCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class MulticastStartCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Constructing these arguments never throws the exception; it is only stored for the
        /// handler to inspect.
        /// </summary>
        internal MulticastStartCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class OutputGetStateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// A null userState is accepted, and the base simply stores it as given.
        /// </summary>
        internal OutputGetStateCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class PresetGetListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Has the same three-argument shape as every completion type in this namespace, so one
        /// handler pattern serves them all.
        /// </summary>
        internal PresetGetListCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class PTZGetAbsolutePositionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The base makes all three values read-only, so one handler cannot change what a later
        /// handler sees.
        /// </summary>
        internal PTZGetAbsolutePositionCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class PTZGetSessionInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Error is the exception passed here, and it is null when the call completed without
        /// failure.
        /// </summary>
        internal PTZGetSessionInfoCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class SendDriverCommandWithResponseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Cancelled reports the flag exactly as passed; the base does not derive it from the
        /// exception.
        /// </summary>
        internal SendDriverCommandWithResponseCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class SequencesGetAroundCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Each operation has its own arguments type even with identical members, so the delegate
        /// signatures stay distinct per operation.
        /// </summary>
        internal SequencesGetAroundCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class SequencesGetAroundWithSpanCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// AsyncCompletedEventArgs derives from EventArgs, so these arguments fit the usual
        /// sender-and-arguments event shape.
        /// </summary>
        internal SequencesGetAroundWithSpanCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class SequencesGetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The base keeps the exception and state objects as references; nothing here inspects
        /// them.
        /// </summary>
        internal SequencesGetCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class SequencesGetTypesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Passing both an exception and cancelled set to true is accepted; the base stores both
        /// without checking them against each other.
        /// </summary>
        internal SequencesGetTypesCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class SmartSearchGetResultCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Outside this assembly, code can only receive this type, never construct it.
        /// </summary>
        internal SmartSearchGetResultCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class SmartSearchGetStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The status call's outcome reaches a handler only through Error and Cancelled.
        /// </summary>
        internal SmartSearchGetStatusCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class SmartSearchStartCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The start call's failure, if any, arrives as the Error value rather than as a thrown
        /// exception.
        /// </summary>
        internal SmartSearchStartCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class StartManualRecordingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Same three values as every sibling type; the base class decides how they are exposed.
        /// </summary>
        internal StartManualRecordingCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class StartRecordingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// A handler that wants failures thrown rather than inspected can call
        /// RaiseExceptionIfNecessary first.
        /// </summary>
        internal StartRecordingCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class StopManualRecordingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The cancelled flag and the exception are independent inputs; the constructor does not
        /// reconcile them.
        /// </summary>
        internal StopManualRecordingCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class TimeLineInformationGetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// As with the other types here, the state object links this completion back to the
        /// caller's original request.
        /// </summary>
        internal TimeLineInformationGetCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

}
