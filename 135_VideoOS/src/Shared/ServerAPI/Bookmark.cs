using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Bookmark class with support for multiple servers (multi-site)
    /// </summary>
    public sealed class Bookmark
    {
        private readonly Guid _serverId;
        private readonly IBookmark _apiBookmark;

        /// <summary>
        /// The ServerId for the bookmark. In multi-site setups this will contain the specific ServerId for the server the bookmark is defined on.
        /// </summary>
        public Guid ServerId => _serverId;
 
        /// <summary>
        /// Unique id for the bookmark
        /// </summary>
        [SuppressMessage("Design", "CA1720:Identifier contains type name", MessageId = "Id", Justification = "Designed as a public property")]
        public Guid Id => _apiBookmark.Id;

        /// <summary>
        /// Camera id for the bookmark
        /// </summary>
        public Guid DeviceId => _apiBookmark.DeviceId;

        /// <summary>
        /// Reference for the bookmark
        /// </summary>
        public string Reference => _apiBookmark.Reference;

        /// <summary>
        /// Short name for bookmark
        /// </summary>
        public string Header => _apiBookmark.Header;

        /// <summary>
        /// Description for the bookmark
        /// </summary>
        public string Description => _apiBookmark.Description;

        /// <summary>
        /// User name
        /// </summary>
        public string User => _apiBookmark.User;

        /// <summary>
        /// Start time for the bookmark 
        /// </summary>
        public DateTime TimeBegin => _apiBookmark.TimeBegin;

        /// <summary>
        /// Time when the bookmark was triggered 
        /// </summary>
        public DateTime TimeTrigged => _apiBookmark.TimeTrigged;

        /// <summary>
        /// End time for the bookmark
        /// </summary>
        public DateTime TimeEnd => _apiBookmark.TimeEnd;
        
        /// <summary>
        /// Convert all times from UTC behind the scene to local Environment times
        /// </summary>
        public void ConvertToLocalTime()
        {
            // Changes the wrapped IBookmark in place, so every holder of that same object sees
            // local times afterwards. Values read before this call are unchanged. A DateTime whose
            // Kind is already Local comes back from ToLocalTime unchanged.
            _apiBookmark.TimeBegin = _apiBookmark.TimeBegin.ToLocalTime();
            _apiBookmark.TimeTrigged = _apiBookmark.TimeTrigged.ToLocalTime();
            _apiBookmark.TimeEnd = _apiBookmark.TimeEnd.ToLocalTime();
        }

        /// <summary>
        /// ServerId comes from the caller and not from the bookmark data. In multi-site setups the
        /// caller must pass the server the bookmark was read from. The bookmark is stored without a
        /// null check, so a null one fails on first property access.
        /// </summary>
        public Bookmark(Guid serverId, IBookmark serverBookmark)
        {
            _serverId = serverId;
            _apiBookmark = serverBookmark;
        }
   }
}
