using System;
using System.Collections.Generic;
namespace VideoOS.RemoteClient.Plugin.CameraNavigation.History
{
    /// <summary>
    /// Class that contains all navigation history, ie the whole tree between a set of maps. Defines what happens when user presses the back and up buttons.
    /// </summary>
    internal class NavigationHistory : ICloneable
    {
        #region Private fields

        /// <summary>
        /// Caps both dimensions at 25: a 26th navigation on the same map drops that map's oldest
        /// one, and a 26th map drops the oldest map.
        /// </summary>
        private const int _maxNavigationsPerMap = 25;
        private const int _maxTotalNavigation = 25;
        private InternalNavigation _currentNav;
        private List<MapNavigation> _history = new List<MapNavigation>();

        #endregion

        /// <summary>
        /// Notifies subscribers to this event if the back button is enabled or not.
        /// </summary>
        /// <param name="isButtonEnabled">A boolean value to determine whether the back button is enabled or not.</param>
        internal delegate void BackButtonStatusHandler(bool isButtonEnabled);

        /// <summary>
        /// Notifies subscribers that the back button has been changed to either enabled or disabled.
        /// </summary>
        internal event BackButtonStatusHandler BackButtonStatusEvent;

        private void FireBackButtonStatusEvent(bool isButtonEnabled)
        {
            if (BackButtonStatusEvent != null)
                BackButtonStatusEvent(isButtonEnabled);
        }

        /// <summary>
        /// Notifies subscribers to this event if the up button is enabled or not.
        /// </summary>
        /// <param name="isButtonEnabled">A boolean value to determine whether the up button is enabled or not.</param>
        internal delegate void UpButtonStatusHandler(bool isButtonEnabled);
        /// <summary>
        /// Notifies subscribers that the up button has been changed to either enabled or disabled.
        /// </summary>
        internal event UpButtonStatusHandler UpButtonStatusEvent;

        private void FireUpButtonStatusEvent(bool isButtonEnabled)
        {
            if (UpButtonStatusEvent != null)
                UpButtonStatusEvent(isButtonEnabled);
        }

        /// <summary>
        /// The navigation history's current navigation. Takes a InternalNavigation to store the value and checks if the history only has one item but
        /// it's from the same map as _currentNav, then the up button will not be enabled.
        /// </summary>
        internal InternalNavigation CurrentNavigation
        {
            // The setter raises the up button event on every assignment, even when the value is
            // unchanged.
            get { return _currentNav; }
            set
            {
                _currentNav = value;
                // Up is disabled when there is no history, or when the only map in history is the
                // map currently shown, since going up would lead back to the same map.
                if (_history.Count == 0)
                    FireUpButtonStatusEvent(false);
                else if ((_history.Count == 1) && (_currentNav != null) && (_currentNav.MapId.Equals(_history[0].MapId)))
                    FireUpButtonStatusEvent(false);
                else
                    FireUpButtonStatusEvent(true);
            }
        }

        /// <summary>
        /// Tells whether the current history is empty or not.
        /// </summary>
        internal bool IsEmpty
        {
            get
            {
                if ((_history.Count == 0) && (_currentNav == null))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Write only; used by Clone to install the copied list after CurrentNavigation has already
        /// fired its event against the clone's empty history.
        /// </summary>
        private List<MapNavigation> History
        {
            set
            {
                _history = value;
            }
        }

        /// <summary>
        /// Gets the latest user navigation and then removes it from the history collection.
        /// </summary>
        /// <returns>The latest user navigation</returns>
        internal InternalNavigation GetAndRemoveLatestNavigation()
        {
            // Returns null when history is empty; the back button event fires only when this
            // removal empties the history.
            InternalNavigation latestNavigation = null;
            if (_history.Count > 0)
            {
                MapNavigation mapNav = _history[_history.Count - 1];
                List<InternalNavigation> navigations = mapNav.Navigations;
                if (navigations != null)
                {
                    if (navigations.Count > 0)
                    {
                        latestNavigation = navigations[navigations.Count - 1];
                        // Drops only the last navigation of the map, or the whole map entry when
                        // it was the map's only navigation.
                        RemoveNavigation(mapNav, false);
                    }
                }
            }
            return latestNavigation;
        }

        /// <summary>
        /// Gets the previous map that the user had high mouse wheel preview on.
        /// </summary>
        /// <returns>The previous map</returns>
        internal InternalNavigation GetPreviousMap()
        {
            // Default is null
            InternalNavigation navigationToReturn = null;

            //Gets the latest navigation entry in the history collection
            if (_history.Count > 0)
            {
                MapNavigation mapNav = _history[_history.Count - 1];

                // If the map is different from the current navigation, that means that user is currently
                // hovering in a camera/map over another camera in a different map. Need to remove navigations 
                // for the map we currently hover and give the previous map, not taking the current one
                // into account.
                if ((_currentNav != null) && (!mapNav.MapId.Equals(_currentNav.MapId)))
                {
                    List<InternalNavigation> navigations = mapNav.Navigations;
                    if (navigations != null)
                    {
                        if (navigations.Count > 0)
                        {
                            // The first navigation of the map is returned, while the whole map
                            // entry is discarded.
                            navigationToReturn = navigations[0];
                            RemoveNavigation(mapNav, true);
                        }
                    }
                }

                // else it's same map as current, meaning a second hover over camera. Previous
                // map is then the map in the second to last spot in history. Need to remove 
                // navigations from the both maps.
                else if (_history.Count > 1)
                {
                    MapNavigation secondMapNav = _history[_history.Count - 2];
                    List<InternalNavigation> navigations = secondMapNav.Navigations;
                    if (navigations != null)
                    {
                        if (navigations.Count > 0)
                        {
                            navigationToReturn = navigations[0];
                            // The last map is removed before the second last so that removing the
                            // second does not shift it into the last slot.
                            RemoveNavigation(mapNav, true);
                            RemoveNavigation(secondMapNav, true);
                        }
                    }
                }
            }
            return navigationToReturn;
        }

        /// <summary>
        /// Adds a navigation to the user navigation history.
        /// </summary>
        /// <param name="navigation">The user navigation to add</param>
        internal void AddNavigation(InternalNavigation navigation, string mapIdToNavigateTo)
        {
            // Check if there's entries in the user navigation history collection.
            if (_history.Count > 0)
            {
                // Get the latest map navigation entry.
                MapNavigation mapNav = _history[_history.Count - 1];

                // Check if the latest added entry in navigation history was on the same
                // map as new navigation. If so, new navigation was a trick-play on pan-tilt
                // or zoom which are not interesting, because the user did not navigate, only
                // in/out on the same map. Add that navigation to existing map navigation.
                if (mapNav.MapId.Equals(navigation.MapId))
                {
                    List<InternalNavigation> navigations = mapNav.Navigations;
                    if (navigations != null)
                    {
                        // Trimming before adding keeps the list at no more than 25 entries.
                        if (navigations.Count >= _maxNavigationsPerMap)
                            navigations.RemoveAt(0);
                        navigations.Add(navigation);
                    }
                }

                // Otherwise, new navigation was to a new map, so add a new map navigtion 
                // to the user navigation collection.
                else
                {
                    MapNavigation newMapNav = new MapNavigation(navigation.MapId);
                    newMapNav.Navigations.Add(navigation);
                    // When the cap is reached the oldest map is evicted even though the back
                    // button stays enabled.
                    if (_history.Count >= _maxTotalNavigation)
                        _history.RemoveAt(0);
                    _history.Add(newMapNav);
                }
            }

            // If no user navigation recorded so far, add the new navigation
            // as the first navigation added to the user navigation collection.
            else
            {
                MapNavigation newMapNav = new MapNavigation(navigation.MapId);
                newMapNav.Navigations.Add(navigation);
                _history.Add(newMapNav);
                // Button events fire only on the first add into an empty history; later adds leave
                // the button state unchanged.
                FireBackButtonStatusEvent(true);
                // Up is enabled only when a target map is given and differs from the map of this
                // first navigation.
                if (!String.IsNullOrEmpty(mapIdToNavigateTo))
                    if (!mapIdToNavigateTo.Equals(navigation.MapId))
                        FireUpButtonStatusEvent(true);
            }
        }

        /// <summary>
        /// Removes all of the user navigation history.
        /// </summary>
        internal void RemoveAllNavigations()
        {
            _currentNav = null;
            _history.Clear();
            FireBackButtonStatusEvent(false);
            FireUpButtonStatusEvent(false);
        }

        /// <summary>
        /// Sets the initial button status of both the back and the up buttons depending on
        /// whether the user navigation is empty or not.
        /// </summary>
        internal void SetInitialButtonStatus()
        {
            // Only enables buttons and never disables them, so it relies on a fresh subscriber
            // treating them as disabled by default.
            if (_history.Count > 0)
            {
                FireBackButtonStatusEvent(true);
                if (_history.Count > 1)
                    FireUpButtonStatusEvent(true);
            }
        }

        /// <summary>
        /// Removes the latest navigation entry from the user navigation history.
        /// </summary>
        private void RemoveNavigation(MapNavigation mapNav, bool removeMapNavigation)
        {
            if (mapNav != null)
            {
                if (mapNav.Navigations != null)
                {
                    // A map with one navigation or fewer is removed as a whole so that no empty
                    // map entries remain in history.
                    if (removeMapNavigation || (mapNav.Navigations.Count <= 1))
                    {
                        _history.Remove(mapNav);
                        if (_history.Count == 0)
                        {
                            FireBackButtonStatusEvent(false);
                        }
                    }
                    else
                        mapNav.Navigations.RemoveAt(mapNav.Navigations.Count - 1);
                }
            }
        }

        public object Clone()
        {
            NavigationHistory navigationHistoryClone = new NavigationHistory();
            if (_currentNav != null)
            {
                // Set through the property, so the clone fires its up button event while its
                // history is still empty, which reports false.
                navigationHistoryClone.CurrentNavigation = (InternalNavigation)_currentNav.Clone();
            }
            List<MapNavigation> historyClone = new List<MapNavigation>();
            foreach(MapNavigation mapNav in _history)
            {
                historyClone.Add((MapNavigation)mapNav.Clone());
            }
            navigationHistoryClone.History = historyClone;
            return navigationHistoryClone;
        }
    }
}
