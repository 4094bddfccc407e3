/*
 * Describes a named search time range and turns its Scope choice into concrete begin and end
 * times, reading the local clock on each get. Custom bounds go in through the ScopeBegin and
 * ScopeEnd setters but come back out of the getters only when Scope is Custom. The other scopes
 * take their begin from today's midnight, and their end is either open or today's midnight.
 * Changes raise PropertyChanged for binding.
 */
using System;
using System.ComponentModel;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels
{
    public class SequenceSearchScope : INotifyPropertyChanged
    {
        private string _name;
        private Scope _scope;
        /// <summary>
        /// Custom bounds, stored whatever Scope is but only returned by the getters while Scope is
        /// Custom.
        /// </summary>
        private DateTime _customFromTime;
        private DateTime _customToTime;

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public Scope Scope
        {
            get { return _scope; }
            set
            {
                if (_scope != value)
                {
                    _scope = value;
                    NotifyPropertyChanged("Scope");
                }
            }
        }

        public DateTime ScopeBegin
        {
            get
            {
                // All, and any scope without a branch below, leaves the begin open at
                // DateTime.MinValue.
                DateTime beginTime = DateTime.MinValue;
                if (_scope != Scope.All)
                {
                    // The clock is read on every get, so the begin moves forward when the local
                    // date changes.
                    DateTime today = DateTime.Now;
                    if (_scope == Scope.Custom)
                    {
                        beginTime = _customFromTime;
                    }
                    else if (_scope == Scope.Today)
                    {
                        // Midnight at the start of the current local day.
                        beginTime = new DateTime(today.Year, today.Month, today.Day);
                    }
                    else if (_scope == Scope.Yesterday)
                    {
                        beginTime = new DateTime(today.Year, today.Month, today.Day);
                        beginTime = beginTime.AddDays(-1.0);
                    }
                    else if (_scope == Scope.ThisWeek)
                    {
                        beginTime = new DateTime(today.Year, today.Month, today.Day);
                        // Steps back to Monday: DayOfWeek counts Sunday as 0, so Wednesday gives
                        // (3 + 6) % 7 = 2 days back and Sunday gives (0 + 6) % 7 = 6 days back.
                        beginTime = beginTime.AddDays(-((((int) today.DayOfWeek) + 6) % 7));
                    }
                    else if (_scope == Scope.Last7Days)
                    {
                        beginTime = new DateTime(today.Year, today.Month, today.Day);
                        // Six days back plus today makes seven calendar days; Last30Days below
                        // uses 29 the same way.
                        beginTime = beginTime.AddDays(-6.0);
                    }
                    else if (_scope == Scope.Last30Days)
                    {
                        beginTime = new DateTime(today.Year, today.Month, today.Day);
                        beginTime = beginTime.AddDays(-29.0);
                    }
                }
                return beginTime;
            }
            set
            {
                // Compares against the stored custom value, not the computed getter result, so
                // setting a time while Scope is not Custom still stores and notifies.
                if (_customFromTime != value)
                {
                    _customFromTime = value;
                    NotifyPropertyChanged("ScopeBegin");
                }
            }
        }

        public DateTime ScopeEnd
        {
            get
            {
                // Only Custom and Yesterday bound the end; Today, ThisWeek and the last-days
                // scopes run open to DateTime.MaxValue.
                DateTime endTime = DateTime.MaxValue;
                if (_scope != Scope.All)
                {
                    DateTime today = DateTime.Now;
                    if (_scope == Scope.Custom)
                    {
                        endTime = _customToTime;
                    }
                    else if (_scope == Scope.Yesterday)
                    {
                        // Yesterday ends at today's midnight, making the range exactly one day
                        // long.
                        endTime = new DateTime(today.Year, today.Month, today.Day);
                    }
                }
                return endTime;
            }
            set
            {
                if (_customToTime != value)
                {
                    _customToTime = value;
                    NotifyPropertyChanged("ScopeEnd");
                }
            }
        }

        /// <summary>
        /// Custom times stay at default(DateTime), which equals DateTime.MinValue, until the
        /// setters run.
        /// </summary>
        public SequenceSearchScope(string name, Scope scope)
        {
            _name = name;
            _scope = scope;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
