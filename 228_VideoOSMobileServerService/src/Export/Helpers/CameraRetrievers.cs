/*
 * Looks up camera Items by object id and kind for exports. CameraRetrieverFromItem answers only
 * for the single Item it wraps. CameraRetriever creates a UserContext lazily on the first lookup,
 * optionally maps the id, queries that context's configuration, falls back to a second retriever,
 * and sanitises the name of any Item it returns. Close drops the context and raises OnClosed, and
 * Dispose makes sure Close runs at most once. UserContextCameraRetriever wraps a context owned by
 * the caller, and its Close does nothing.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Export.Helpers
{
    public class CameraRetrieverFromItem : ICameraRetriever
    {
        public Item Item { get; }

        public CameraRetrieverFromItem(Item item)
        {
            Item = item;
        }

        /// <summary>
        /// Returns null unless both the object id and the kind match the wrapped Item.
        /// </summary>
        public Item ItemRetriever(Guid itemId, Guid itemType)
        {
            if(Item.FQID.ObjectId == itemId && Item.FQID.Kind == itemType)
                return Item;
            return default(Item);
        }

        public void Close()
        {
        }
    }

    public class CameraRetriever : IDisposable, ICameraRetriever
    {
        private readonly ItemRetriever _failItemRetriever;
        private readonly Func<UserContext> _contextCreator;
        private readonly Func<Guid,Guid> _itemIdMapper;

        private UserContext _userContext;

        private bool _initialized;

        public event EventHandler OnClosed;

        private bool _disposed;

        public CameraRetriever(Func<UserContext> contextCreator, ItemRetriever failItemRetriever)
            : this(contextCreator, failItemRetriever, null)
        { }

        public CameraRetriever(Func<UserContext> contextCreator, ItemRetriever failItemRetriever, Func<Guid, Guid> itemIdMapper)
        {
            _failItemRetriever = failItemRetriever;
            _contextCreator = contextCreator;
            _itemIdMapper = itemIdMapper;
        }

        /// <summary>
        /// The creator is called at most once, because _initialized is set even when it returns
        /// null; a null context is never retried, and lookups then go only to the fallback.
        /// </summary>
        private void InternalInit()
        {
            if (!_initialized)
            {
                _userContext = _contextCreator();
            }
            _initialized = true;
        }

        public Item ItemRetriever(Guid itemId, Guid itemType)
        {
            Item item = null;
            InternalInit();
            if (_userContext != null)
            {
                // The mapper applies only to the configuration lookup; the fallback retriever
                // still receives the original id.
                Guid realItemId = _itemIdMapper != null ? _itemIdMapper(itemId) : itemId;
                item = _userContext.Configuration.GetItem(realItemId, itemType);
            }

            if (item == null && _failItemRetriever != null)
            {
                item = _failItemRetriever(itemId, itemType);
            }

            if (item != null)
            {
                // The name is passed through CharactersSanitizer with the characters <>' and the
                // replacement '_' before the Item is returned, and this changes the Item itself.
                item.Name = CharactersSanitizer.SanitizedCustom(item.Name, "<>'", '_');
            }
            return item;
        }

        /// <summary>
        /// After Close, _initialized stays true, so later lookups never recreate the context and
        /// use only the fallback. An exception from an OnClosed handler is logged and not
        /// propagated.
        /// </summary>
        public virtual void Close()
        {
            _userContext = null;
            try
            {
                OnClosed?.Invoke(this, null);
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "CameraRetriever.Close() - OnClosed called");
            }
        }

        public void Dispose()
        {                      
            Dispose(true);
            GC.SuppressFinalize(this); 
        }

        /// <summary>
        /// Only the disposing path does any work; _disposed stops Close from running twice.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    Close();
                    _disposed = true;
                }
            }
        }

        /// <summary>
        /// If Dispose was never called, the finalizer runs Close, and with it the OnClosed
        /// handlers, on the finalizer thread.
        /// </summary>
        ~CameraRetriever()
        {
            Dispose(true);
        }
    }

    /// <summary>
    /// Turns a fixed UserContext into the Func&lt;UserContext&gt; that CameraRetriever expects.
    /// </summary>
    internal class UserContextContextCreator
    {
        private readonly UserContext _userContext;

        public UserContextContextCreator(UserContext userContext)
        {
            _userContext = userContext;
        }

        public UserContext CreateContext()
        {
            return _userContext;
        }
    }

    internal class UserContextCameraRetriever : CameraRetriever
    {
        public UserContextCameraRetriever(UserContext userContext, ItemRetriever failItemRetriever) :
            base(new UserContextContextCreator(userContext).CreateContext, failItemRetriever)
        {
           
        }

        public override void Close()
        {
           // Do not close, client is owner of this object and will close it by itself.
        }
    }
}
