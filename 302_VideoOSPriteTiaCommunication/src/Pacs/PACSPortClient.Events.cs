/*
 * Declares the completion events for this client's PACS operations, plus two generic helpers that
 * add or remove a handler on a delegate field without taking a lock. Each helper reads the field
 * and builds a new combined or reduced delegate. It stores that delegate only if the field still
 * holds the value it read, and otherwise retries, so changes made at the same moment from other
 * threads are not lost.
 */
namespace VideoOS.PriteTia.Communication.Pacs
{
	using System;

    public partial class PACSPortClient : System.ServiceModel.ClientBase<PACSPort>, PACSPort
    {
        /// <summary>
        /// Delegates are immutable, so Delegate.Combine returns a new list and the loop swaps it
        /// into field atomically. Example: if another thread adds handler B after field is read,
        /// CompareExchange returns the list containing B, which differs from previous, so the loop
        /// combines value onto that list and tries again.
        /// </summary>
        private static void SubscribeHandler<T>(ref System.EventHandler<T> field, System.EventHandler<T> value) where T : System.EventArgs
        {
            System.EventHandler<T> current = field;
            System.EventHandler<T> previous;
            do
            {
                previous = current;
                System.EventHandler<T> combined = (System.EventHandler<T>)System.Delegate.Combine(previous, value);
                // CompareExchange returns what field held before the call, so a result equal to
                // previous means the swap took effect.
                current = System.Threading.Interlocked.CompareExchange(ref field, combined, previous);
            }
            while (current != previous);
        }

        /// <summary>
        /// Mirrors SubscribeHandler. Delegate.Remove drops the last occurrence of value, returns
        /// the list unchanged if value is absent, and returns null when no handler remains.
        /// </summary>
        private static void UnsubscribeHandler<T>(ref System.EventHandler<T> field, System.EventHandler<T> value) where T : System.EventArgs
        {
            System.EventHandler<T> current = field;
            System.EventHandler<T> previous;
            do
            {
                previous = current;
                System.EventHandler<T> reduced = (System.EventHandler<T>)System.Delegate.Remove(previous, value);
                current = System.Threading.Interlocked.CompareExchange(ref field, reduced, previous);
            }
            while (current != previous);
        }

        /// <summary>
        /// Each completion event keeps its own handler list, so handlers for one operation never
        /// fire for another.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DisableAccessPointCompleted;

        /// <summary>
        /// Events typed with plain AsyncCompletedEventArgs give handlers only the error,
        /// cancellation flag and user state, with no result property.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExternalAuthorizationCompleted;

        public event System.EventHandler<GetAccessPointListCompletedEventArgs> GetAccessPointListCompleted;

        public event System.EventHandler<GetAccessPointCompletedEventArgs> GetAccessPointCompleted;

        public event System.EventHandler<SetAccessPointCompletedEventArgs> SetAccessPointCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveAccessPointCompleted;

        public event System.EventHandler<GetAreaListCompletedEventArgs> GetAreaListCompleted;

        public event System.EventHandler<GetAreaCompletedEventArgs> GetAreaCompleted;

        public event System.EventHandler<SetAreaCompletedEventArgs> SetAreaCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveAreaCompleted;

        public event System.EventHandler<GetAccessControllerInfoListCompletedEventArgs> GetAccessControllerInfoListCompleted;

        public event System.EventHandler<GetAccessControllerInfoCompletedEventArgs> GetAccessControllerInfoCompleted;

        public event System.EventHandler<GetAccessControllerListCompletedEventArgs> GetAccessControllerListCompleted;

        public event System.EventHandler<GetAccessControllerCompletedEventArgs> GetAccessControllerCompleted;

        public event System.EventHandler<SetAccessControllerCompletedEventArgs> SetAccessControllerCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveAccessControllerCompleted;

        public event System.EventHandler<GetStandardAttributeListCompletedEventArgs> GetStandardAttributeListCompleted;

        public event System.EventHandler<GetVendorAttributeListCompletedEventArgs> GetVendorAttributeListCompleted;

        public event System.EventHandler<VerifyRequestCompletedEventArgs> VerifyRequestCompleted;

        public event System.EventHandler<RequestAccessCompletedEventArgs> RequestAccessCompleted;

        public event System.EventHandler<GetCredentialInfoListCompletedEventArgs> GetCredentialInfoListCompleted;

        public event System.EventHandler<GetCredentialInfoCompletedEventArgs> GetCredentialInfoCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnableCredentialCompleted;
    }
}
