/*
 * Manages one playback session on the driver proxy, identified by _playbackId, which is Guid.Empty
 * while no session exists. TryCreatePlayback gets an id from the proxy, and the sequence, move and
 * read methods pass that id along with the parent's SessionId. A failure in ReadMediaData, or a
 * call to Dispose, ends the session through TryDestroyPlayback, which resets the id so IsConnected
 * turns false again. Most proxy calls run through the generic Call helper, given an exception
 * type, a set of flags and a fallback result.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.Data;
using VideoOS.IO.Drivers.DriverFrameworkShared;

namespace VideoOS.IO.Drivers
{
    internal partial class DRARIVELDriverFrameworkMediaBrowser : IDriverMediaStorageReader, IDisposable
    {
        private readonly IMIPMediaDeviceDriver _parent;
        private readonly IDriverFrameworkProxy _proxy;
        private readonly IMediaDataReader _mediaReader;
        private readonly IDeviceLog _log;

        public bool IsConnected
        {
            // IsConnected has no flag of its own; resetting _playbackId to Guid.Empty is what
            // marks the session as closed.
            get { return _playbackId != Guid.Empty; }
        }

        
        private Guid _playbackId = Guid.Empty;

        

        internal DRARIVELDriverFrameworkMediaBrowser(IMIPMediaDeviceDriver parent, IDriverFrameworkProxy proxy, IMediaDataReader mediaReader, IDeviceLog log)
        {
            _parent = parent;
            _proxy = proxy;
            _mediaReader = mediaReader;
            _log = log;
        }

        public bool TryCreatePlayback()
        {
            // The proxy is asked for a playback only when none is open, so a repeated call keeps
            // the existing id and still returns true; false is the fallback result.
            return Call<bool, ICPDriverStoppedException>(nameof(TryCreatePlayback), false, false, true, false, true, false, () =>
            {
                if (!IsConnected)
                {
                    _playbackId = _proxy.CreatePlayback(_parent.SessionId, _parent.ICPDeviceId);
                }
                return true;
            });
        }

        private void TryDestroyPlayback()
        {
            Call<bool, DriverProxyException>(nameof(TryDestroyPlayback), false, false, false, true, true, false, () =>
            {
                // The id is cleared only after DestroyPlayback returns, so if the proxy throws,
                // the old id is kept.
                _proxy.DestroyPlayback(_parent.SessionId, _playbackId);
                _playbackId = Guid.Empty;
                return true;
            });
        }

        public DriverSequenceEntry[] GetSequences(DriverRequestSequenceType requestSequenceType, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // Entries that are not SequenceEntry are dropped by OfType, and each remaining entry
            // keeps only its start and end times; an empty array is the fallback.
            return Call<DriverSequenceEntry[], DriverProxyException>(nameof(GetSequences), true, true, false, true, false, Array.Empty<DriverSequenceEntry>(), () =>
                _proxy.GetSequences(_parent.SessionId, _playbackId, requestSequenceType.ToSequenceType(), dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter)
                    .OfType<SequenceEntry>()
                    .Select(s => new DriverSequenceEntry(s.StartTime, s.EndTime))
                    .ToArray());
        }

        public DriverBrowseMediaResponse ReadMediaData()
        {
            try
            {
                // Without an open playback, null is returned and the proxy is not called.
                if (!IsConnected)
                {
                    return null;
                }

                var data = _proxy.ReadData(_parent.SessionId, _playbackId);
                // A null read from the proxy is passed on as null and never reaches the media
                // reader.
                return data != null ? _mediaReader.GetMediaData(data) : null;
            }
            catch (ICPDriverException ex)
            {
                // The session is destroyed and the error is rethrown as ICPDriverStoppedException,
                // which GetNextFrame in the edge stream catches to report RetrieveStatus.None.
                LogError(nameof(ReadMediaData), ex);
                TryDestroyPlayback();
                throw new ICPDriverStoppedException(ex.Message, ex);
            }
            catch (DriverProxyException ex)
            {
                // The session is destroyed and the error is swallowed, so control reaches the null
                // return below.
                LogError(nameof(ReadMediaData), ex);
                TryDestroyPlayback();
            }
            return null;
        }

        public bool MoveTo(DateTime dt, RequestMediaSearchCriteria mediaSearchCriteria)
        {
            return CallMove(dt, mediaSearchCriteria.ToMoveCriteria());
        }

        public bool MoveFirst()
        {
            return CallNavigate(NavigateCriteria.MoveFirst);
        }

        public bool MoveLast()
        {
            return CallNavigate(NavigateCriteria.MoveLast);
        }

        public bool MoveNext()
        {
            return CallNavigate(NavigateCriteria.MoveNext);
        }

        public bool MovePrevious()
        {
            return CallNavigate(NavigateCriteria.MovePrevious);
        }

        public bool MoveNextSequence()
        {
            return CallNavigate(NavigateCriteria.MoveNextSequence);
        }

        public bool MovePreviousSequence()
        {
            return CallNavigate(NavigateCriteria.MovePreviousSequence);
        }

        private bool CallMove(DateTime dateTime, MoveCriteria criteria)
        {
            // The proxy's bool result is returned through Call; default(bool), which is false, is
            // the fallback.
            return Call(nameof(CallMove), true, true, false, () => _proxy.MoveTo(_parent.SessionId, _playbackId, dateTime, criteria));
        }

        private bool CallNavigate(NavigateCriteria criteria)
        {
            return Call(nameof(CallNavigate), true, true, false, () => _proxy.Navigate(_parent.SessionId, _playbackId, criteria));
        }

        #region Helper methods for Proxy errors/messages handler

        private TResult Call<TResult>(string method, bool tryCreate, bool tryDestroyOnException, bool rethrow, Func<TResult> action)
        {
            // This overload fixes the exception type to DriverProxyException, passes true and
            // false for the last two flags, and uses default(TResult) as the fallback.
            return Call<TResult, DriverProxyException>(method, tryCreate, tryDestroyOnException, rethrow, true, false, default(TResult), action);
        }

        private void LogError(string method, Exception ex)
        {
            // The message reads, for example, "DRARIVELDriverFrameworkMediaBrowser.ReadMediaData,
            // ex= " followed by the exception text.
            var message = $"{GetType().Name}.{method}, ex= {ex.Message}";
            _log.LogDebug(message);
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            try
            {
                // Only ICPDriverException is caught and logged here; any other exception type
                // leaves Dispose.
                TryDestroyPlayback();
            }
            catch (ICPDriverException ex)
            {
                LogError(nameof(Dispose), ex);
            }
        }
        #endregion
    }
}
