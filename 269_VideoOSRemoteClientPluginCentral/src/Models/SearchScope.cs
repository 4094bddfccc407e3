/*
 * Holds the current search scope (duration, time range and items) and tells, through UpdateScope,
 * whether a new scope differs from the stored one. The new values are always stored, IsSet is
 * always set and the changed event is always fired, whether or not anything differed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Platform;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
	internal class SearchScope : VideoOS.Platform.Search.SearchScope
	{
		public override IEnumerable<Item> Items { get; protected set; } = new List<Item>();
		public ScopeDuration ScopeDuration { get; protected set; }
		public override DateTime From { get; protected set; }
		public override DateTime To { get; protected set; }
		public bool IsSet { get; private set; }

		private void SetValues(ScopeDuration scopeDuration, DateTime from, DateTime to, List<Item> items)
		{
			// The cast works because Items starts as a List and only this method fills it; the
			// same list is refilled rather than replaced.
			List<Item> classItems = Items as List<Item>;

			ScopeDuration = scopeDuration;
			From = from;
			To = to;
			classItems.Clear();
			items.ForEach(i => classItems.Add(i));
		}

		/// <summary>
		/// Updates the scope. Returns true if the scope changed
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		public bool UpdateScope(ScopeDuration scopeDuration, DateTime from, DateTime to, IEnumerable<Item> items)
		{
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}

			List<Item> newItems = items.ToList();

			bool changed = false;

			if (ScopeDuration != scopeDuration)
			{
				changed = true;
			}
			else if (ScopeDuration?.IsRelative != true)
			{
				changed |= From != from;
				changed |= To != to;
			}

			changed |= ItemListChanged(newItems);

			IsSet = true;
			SetValues(scopeDuration, from, to, newItems);
			FireChangedEvent();

			return changed;
		}

		private bool ItemListChanged(List<Item> items)
		{
			if (Items.Count() != items.Count)
			{
				return true;
			}

			// Items match by FQID.ObjectId only. Example: old [A, A] and new [A, B] have equal
			// counts and every old id is found, so no change is reported.
			return !Items.All(i => items.Exists(j => i.FQID.ObjectId == j.FQID.ObjectId));
		}
	}
}
