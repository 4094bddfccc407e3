/*
 * Each class keeps the reply array that the proxy passes to its constructor and exposes element 0,
 * cast to that operation's return type, as Result. Reading Result first calls
 * RaiseExceptionIfNecessary from AsyncCompletedEventArgs, which throws if the call was cancelled
 * or failed, so a consumer should check Cancelled or Error before reading Result.
 */
namespace VideoOS.Common.Proxy.ServiceRegistrationService {
    // The completed event arguments of the asynchronous calls of the service registration proxy
    // (Reference.cs), which raises them with the results of each call.

    public partial class RegisterServiceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        /// <summary>
        /// Holds the reply values as passed, with no copy; only index 0 is ever read.
        /// </summary>
        private object[] results;

        internal RegisterServiceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                // Throws before the cast, so the cast below runs only for a call that completed
                // without error or cancellation.
                this.RaiseExceptionIfNecessary();
                // Unboxes the first reply value; a null or non-bool element would make this cast
                // throw.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class GetServicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetServicesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServiceInfo[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                // The stored array is returned itself, so changes made by one reader are seen by
                // every later reader of Result.
                return ((ServiceInfo[])(this.results[0]));
            }
        }
    }

    public partial class GetServicesIncludingDisabledCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetServicesIncludingDisabledCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ServiceInfo[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServiceInfo[])(this.results[0]));
            }
        }
    }

    public partial class SetServiceDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal SetServiceDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class GetServiceDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetServiceDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Casting null to string gives null, so Result can be null here without any
                // exception.
                return ((string)(this.results[0]));
            }
        }
    }
}
