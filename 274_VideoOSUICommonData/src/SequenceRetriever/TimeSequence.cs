/*
 * Keeps a list of sequence entries that grows at either end as chunks arrive. AddOrdered appends a
 * whole chunk on Initial; on Backward or Forward it keeps only entries that begin before the
 * current first or after the current last entry, or at the same begin time when they are not
 * duplicates.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.UI.Common.Data.SequenceRetriever {
	public class TimeSequence : List<ISequenceEntry> {
		/// <summary>
		/// Add (and order) given ISequenceEntry array into this list.
		/// </summary>
		/// <param name="entries"></param>
		/// <returns>True if any of the sequence entries were added.</returns>
		public bool AddOrdered(ISequenceEntry[] entries, SequenceDirection direction) {
			bool add = false;
			if (entries != null && entries.Length > 0) {
				switch (direction) {
					case SequenceDirection.Initial: {
						// Initial appends as given, with no sorting or duplicate check.
						this.AddRange(entries);
						add = true;
						break;
					}
					// First() throws on an empty list, so Backward and Forward need existing
					// entries.
					case SequenceDirection.Backward: {
						// Walking from the chunk's end and inserting at index 0 makes each
						// accepted entry the new first. For example, with a list starting at 10:00
						// and a chunk [09:00, 09:30], 09:30 goes in first and then 09:00.
						for (int i = entries.Length - 1; i >= 0; i--) {
							if (entries[i].TimeBegin < this.First().TimeBegin ||
								entries[i].TimeBegin == this.First().TimeBegin && !this.First().IsDuplicate(entries[i])) {
								this.Insert(0, entries[i]);
								add = true;
							}
						}
						break;
					}
					case SequenceDirection.Forward: {
						for (int i = 0; i < entries.Length; i++) {
							if (this.Last().TimeBegin < entries[i].TimeBegin ||
								this.Last().TimeBegin == entries[i].TimeBegin && !this.Last().IsDuplicate(entries[i])) {
								this.Add(entries[i]);
								add = true;
							}
						}
						break;
					}
				}
			}
			return add;
		}
		public override string ToString() {
			return "Count=" + Count + " " + this.First().TimeBegin.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + this.Last().TimeEnd.ToString("yyyy-MM-dd HH:mm:ss.fff");
		}
	}
}
