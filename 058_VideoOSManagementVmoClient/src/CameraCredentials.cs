using Common = VideoOS.Management.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents search credentials in a camera's hardware search configuration.
    /// </summary>
    /// <remarks>
    /// Typically, credentials are matched using a regex comparison to see if a target address match an entry
    /// in this <see cref="CameraCredentialCollection"/>.
    /// </remarks>
    public class CameraCredential
    {
        private string _userName;
        private string _password;

        #region ChangedEvent
        internal event EventHandler ChangedEvent;
        internal virtual void OnChanged()
        {
            // Credentials raise Changed on every set, even when the value is the same, so the
            // owning collection reports a change each time.
            if (ChangedEvent != null)
            {
                ChangedEvent(this, new EventArgs());
            }
        }
        #endregion //ChangedEvent

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        /// <value>The user name.</value>
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Management.VmoClient.CameraCredential"/> class.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        public CameraCredential(string userName, string password)
        {
            _userName = userName;
            _password = password;
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="CameraCredential"/> objects.
    /// </summary>
    public class CameraCredentialCollection : IEnumerable<CameraCredential>
    {
        /// <summary>
        /// Holds credentials by reference; Add skips duplicates by reference only, so two
        /// credentials with equal values can both be stored.
        /// </summary>
        List<CameraCredential> _internalStorage = new List<CameraCredential>();

        #region CollectionChangedEvent
        /// <summary>
        /// Occurs when collection has changed.
        /// </summary>
        public event EventHandler CollectionChangedEvent;
        internal virtual void OnChanged()
        {
            if (CollectionChangedEvent != null)
            {
                CollectionChangedEvent(this, new EventArgs());
            }
        }

        private void CameraCredentialChanged(object sender, System.EventArgs e)
        {
            OnChanged();
        }
        #endregion //CollectionChangedEvent

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get { return _internalStorage.Count; }
        }

        /// <summary>
        /// Adds a camera credential to the collection.
        /// </summary>
        /// <param name="cameraCredential">The camera credential.</param>
        public void Add(CameraCredential cameraCredential)
        {
            // Null is ignored without an error; the collection subscribes to each added credential
            // so changes made to it later still raise CollectionChangedEvent.
            if (!_internalStorage.Contains(cameraCredential) && cameraCredential != null)
            {
                cameraCredential.ChangedEvent += CameraCredentialChanged;
                _internalStorage.Add(cameraCredential);
                OnChanged();
            }
        }

        /// <summary>
        /// Removes a camera credential from the collection.
        /// </summary>
        /// <param name="cameraCredential">The camera credential.</param>
        /// <returns>
        /// True if successfully removed, false if not.
        /// </returns>
        public bool Remove(CameraCredential cameraCredential)
        {
            if (_internalStorage.Contains(cameraCredential) && cameraCredential != null)
            {
                if (_internalStorage.Remove(cameraCredential))
                {
                    // The handler is removed only after a successful removal, so a credential that
                    // is no longer in the collection raises no more collection events.
                    cameraCredential.ChangedEvent -= CameraCredentialChanged;
                    OnChanged();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Empties the entire collection. Typically called before populating it again with new
        /// credential objects.
        /// </summary>
        public void Clear()
        {
            // An empty collection raises no change event when cleared.
            if (_internalStorage.Count > 0)
            {
                foreach (CameraCredential cameraCredential in _internalStorage)
                {
                    cameraCredential.ChangedEvent -= CameraCredentialChanged;
                }

                _internalStorage.Clear();
                OnChanged();
            }
        }

        /// <summary>
        /// Gets the <see cref="CameraCredential"/> with the specified index.
        /// </summary>
        public CameraCredential this[int index]
        {
            get { return _internalStorage[index]; }
        }

 
        /// <summary>
        /// Returns an enumerator that iterates through the <see cref="CameraCredential"/> collection.
        /// </summary>
        /// <returns>
        /// An enumerator that can be used to iterate through the collection.
        /// </returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return _internalStorage.GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator for the <see cref="CameraCredentialCollection"/>.
        /// </summary>
        /// <returns>The enumerator.</returns>
        IEnumerator<CameraCredential> IEnumerable<CameraCredential>.GetEnumerator()
        {
            return _internalStorage.GetEnumerator();
        }

        /// <summary>
        /// Makes a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of the collection.</returns>
        public CameraCredentialCollection Clone()
        {
            CameraCredentialCollection returnCollection = new CameraCredentialCollection();
            foreach(CameraCredential cameraCredential in this)
            {
                // The copies are new objects without the original handlers, so editing a clone
                // never raises events on the source collection.
                CameraCredential returnCameraCredential = new CameraCredential(cameraCredential.UserName, cameraCredential.Password);
                returnCollection.Add(returnCameraCredential);
            }
            return returnCollection;
        }

        /// <summary>
        /// Examines the current instance to another using the == operator.
        /// If they contain the same items in the same order, they are considered equal.
        /// </summary>
        /// <param name="cameraCredentialCollectionB">Camera Credential Collection B</param>
        /// <returns></returns>
        public bool IsEqual(CameraCredentialCollection cameraCredentialCollectionB)
        {
            if (cameraCredentialCollectionB == null)
            {
                return false;
            }

            if (this.Count != cameraCredentialCollectionB.Count)
            {
                return false;
            }

            // Both directions are checked, so the test ignores order despite the summary, and it
            // compares values, not references; duplicates are not counted.
            foreach (CameraCredential cameraCredentialB in cameraCredentialCollectionB)
            {
                CameraCredential outCameraCredential;
                if (!this.TryGetValue(cameraCredentialB.UserName, cameraCredentialB.Password, out outCameraCredential))
                {
                    return false;
                }
            }

            foreach (CameraCredential cameraCredential in this)
            {
                CameraCredential outCameraCredential;
                if (!cameraCredentialCollectionB.TryGetValue(cameraCredential.UserName, cameraCredential.Password, out outCameraCredential))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Attempt to get a corresponding <see cref="CameraCredential"/>.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <param name="cameraCredential">Resulting <see cref="CameraCredential"/>, or null if not found.</param>
        /// <returns><see langword="True"/> if a corresponding <see cref="CameraCredential"/> is found.</returns>
        public bool TryGetValue(string userName, string password, out CameraCredential cameraCredential)
        {
            if (userName == null)
            {
                throw new ArgumentNullException("userName");
            }
            // A null password matches nothing, and a stored credential with a null UserName or
            // Password makes this throw NullReferenceException.
            cameraCredential = _internalStorage.FirstOrDefault(f => f.UserName.Equals(userName, StringComparison.Ordinal) && f.Password.Equals(password, StringComparison.Ordinal));
            return (cameraCredential != null);
        }

        internal Common.ServerCameraCredential[] ToServerCameraCredentials()
        {
            List<Common.ServerCameraCredential> returnValue = new List<Common.ServerCameraCredential>();

            foreach(CameraCredential cameraCredential in this)
            {
                Common.ServerCameraCredential appendItem = new Common.ServerCameraCredential(cameraCredential.UserName, cameraCredential.Password);
                returnValue.Add(appendItem);
            }

            return returnValue.ToArray(); 
        }

        internal string ToServerCameraCredentialXml()
        {
            return Common.ServerCameraCredentials.GetAsXml(ToServerCameraCredentials());
        }
    }
}
