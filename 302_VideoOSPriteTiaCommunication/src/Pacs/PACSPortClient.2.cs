namespace VideoOS.PriteTia.Communication.Pacs
{
	using System;

    public partial class PACSPortClient : System.ServiceModel.ClientBase<PACSPort>, PACSPort
    {
        /// <summary>
        /// Adds a handler without a lock: the new list is built from a snapshot and published only
        /// if no other thread changed the field meanwhile, so concurrent subscribes never lose each
        /// other's handlers.
        /// </summary>
        private static void SubscribeHandler<T>(ref System.EventHandler<T> field, System.EventHandler<T> value) where T : System.EventArgs
        {
            System.EventHandler<T> current = field;
            System.EventHandler<T> previous;
            do
            {
                previous = current;
                // Delegates are immutable, so Combine returns a new list and leaves the snapshot
                // untouched; with a null field it simply returns the added handler, and adding the
                // same handler twice makes it run twice.
                System.EventHandler<T> combined = (System.EventHandler<T>)System.Delegate.Combine(previous, value);
                // CompareExchange returns the value the field held; if that is not the snapshot,
                // another thread won the race and the loop retries with the newer list.
                current = System.Threading.Interlocked.CompareExchange(ref field, combined, previous);
            }
            while (current != previous);
        }

        /// <summary>
        /// Removes a handler with the same retry loop, so a concurrent subscribe or unsubscribe is
        /// never overwritten.
        /// </summary>
        private static void UnsubscribeHandler<T>(ref System.EventHandler<T> field, System.EventHandler<T> value) where T : System.EventArgs
        {
            System.EventHandler<T> current = field;
            System.EventHandler<T> previous;
            do
            {
                previous = current;
                // Remove drops only the last occurrence of the handler and returns the list
                // unchanged if it is absent; removing the only handler yields null, so raisers
                // must check for null.
                System.EventHandler<T> reduced = (System.EventHandler<T>)System.Delegate.Remove(previous, value);
                current = System.Threading.Interlocked.CompareExchange(ref field, reduced, previous);
            }
            while (current != previous);
        }

        /// <summary>
        /// Each completion event keeps its own backing field, so handlers for one operation never
        /// fire for another; a new event needs a new field passed to both accessors.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DisableAccessPointCompleted
        {
            add { SubscribeHandler(ref gy, value); }
            remove { UnsubscribeHandler(ref gy, value); }
        }

        /// <summary>
        /// Operations that return no result use plain AsyncCompletedEventArgs, which carries only
        /// Error, Cancelled and UserState.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExternalAuthorizationCompleted
        {
            add { SubscribeHandler(ref gz, value); }
            remove { UnsubscribeHandler(ref gz, value); }
        }

        /// <summary>
        /// Operations that return data use a dedicated args type holding the typed result.
        /// </summary>
        public event System.EventHandler<GetAccessPointListCompletedEventArgs> GetAccessPointListCompleted
        {
            add { SubscribeHandler(ref ha, value); }
            remove { UnsubscribeHandler(ref ha, value); }
        }

        public event System.EventHandler<GetAccessPointCompletedEventArgs> GetAccessPointCompleted
        {
            add { SubscribeHandler(ref hb, value); }
            remove { UnsubscribeHandler(ref hb, value); }
        }

        public event System.EventHandler<SetAccessPointCompletedEventArgs> SetAccessPointCompleted
        {
            add { SubscribeHandler(ref hc, value); }
            remove { UnsubscribeHandler(ref hc, value); }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveAccessPointCompleted
        {
            add { SubscribeHandler(ref hd, value); }
            remove { UnsubscribeHandler(ref hd, value); }
        }

        public event System.EventHandler<GetAreaListCompletedEventArgs> GetAreaListCompleted
        {
            add { SubscribeHandler(ref he, value); }
            remove { UnsubscribeHandler(ref he, value); }
        }

        public event System.EventHandler<GetAreaCompletedEventArgs> GetAreaCompleted
        {
            add { SubscribeHandler(ref hf, value); }
            remove { UnsubscribeHandler(ref hf, value); }
        }

        public event System.EventHandler<SetAreaCompletedEventArgs> SetAreaCompleted
        {
            add { SubscribeHandler(ref hg, value); }
            remove { UnsubscribeHandler(ref hg, value); }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveAreaCompleted
        {
            add { SubscribeHandler(ref hh, value); }
            remove { UnsubscribeHandler(ref hh, value); }
        }

        public event System.EventHandler<GetAccessControllerInfoListCompletedEventArgs> GetAccessControllerInfoListCompleted
        {
            add { SubscribeHandler(ref hi, value); }
            remove { UnsubscribeHandler(ref hi, value); }
        }

        public event System.EventHandler<GetAccessControllerInfoCompletedEventArgs> GetAccessControllerInfoCompleted
        {
            add { SubscribeHandler(ref hj, value); }
            remove { UnsubscribeHandler(ref hj, value); }
        }

        public event System.EventHandler<GetAccessControllerListCompletedEventArgs> GetAccessControllerListCompleted
        {
            add { SubscribeHandler(ref hk, value); }
            remove { UnsubscribeHandler(ref hk, value); }
        }

        public event System.EventHandler<GetAccessControllerCompletedEventArgs> GetAccessControllerCompleted
        {
            add { SubscribeHandler(ref hl, value); }
            remove { UnsubscribeHandler(ref hl, value); }
        }

        public event System.EventHandler<SetAccessControllerCompletedEventArgs> SetAccessControllerCompleted
        {
            add { SubscribeHandler(ref hm, value); }
            remove { UnsubscribeHandler(ref hm, value); }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveAccessControllerCompleted
        {
            add { SubscribeHandler(ref hn, value); }
            remove { UnsubscribeHandler(ref hn, value); }
        }

        public event System.EventHandler<GetStandardAttributeListCompletedEventArgs> GetStandardAttributeListCompleted
        {
            add { SubscribeHandler(ref ho, value); }
            remove { UnsubscribeHandler(ref ho, value); }
        }

        public event System.EventHandler<GetVendorAttributeListCompletedEventArgs> GetVendorAttributeListCompleted
        {
            add { SubscribeHandler(ref hp, value); }
            remove { UnsubscribeHandler(ref hp, value); }
        }

        public event System.EventHandler<VerifyRequestCompletedEventArgs> VerifyRequestCompleted
        {
            add { SubscribeHandler(ref hq, value); }
            remove { UnsubscribeHandler(ref hq, value); }
        }

        public event System.EventHandler<RequestAccessCompletedEventArgs> RequestAccessCompleted
        {
            add { SubscribeHandler(ref hr, value); }
            remove { UnsubscribeHandler(ref hr, value); }
        }

        public event System.EventHandler<GetCredentialInfoListCompletedEventArgs> GetCredentialInfoListCompleted
        {
            add { SubscribeHandler(ref hs, value); }
            remove { UnsubscribeHandler(ref hs, value); }
        }

        public event System.EventHandler<GetCredentialInfoCompletedEventArgs> GetCredentialInfoCompleted
        {
            add { SubscribeHandler(ref ht, value); }
            remove { UnsubscribeHandler(ref ht, value); }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnableCredentialCompleted
        {
            add { SubscribeHandler(ref hu, value); }
            remove { UnsubscribeHandler(ref hu, value); }
        }
    }
}
