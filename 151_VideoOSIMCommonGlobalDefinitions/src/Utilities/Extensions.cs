/*
 * Extension helpers. Strings marked with the translation prefix are recognised and stripped to
 * their resource key, and DateTime values are converted between UTC and local time, with an
 * Unspecified kind first given an assumed kind. ObservableCollection also gets a RemoveAll, which
 * IncidentProperties uses to prune drop-down slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.IM.Common.GlobalDefinitions.Utilities
{
    public static class Extensions
    {
        /// <summary>
        /// Requires the prefix and at least one character after it; e.g. "##Translate##Title"
        /// returns "Title", while the bare prefix throws ArgumentException.
        /// </summary>
        public static string GetResourceKey(this string value)
        {
            if (!value.CanBeLocalized())
            {
                throw new ArgumentException($"The resource key cannot be extracted from the string {value}.", nameof(value));
            }

            if (value.Length <= Constants.Translations.TranslationPrefix.Length)
            {
                throw new ArgumentException($"A resource key should be declared after {Constants.Translations.TranslationPrefix.ToString()}. Value used {value}", nameof(value));
            }

            return value.Substring(Constants.Translations.TranslationPrefix.Length);
        }

        public static bool CanBeLocalized(this string value)
        {
            return value.StartsWith(Constants.Translations.TranslationPrefix);
        }

        public static DateTime ConvertUtcToLocalTime(this DateTime inUtcTime)
        {
            // Unspecified values are taken as UTC; a value already marked Local comes back
            // unchanged from ToLocalTime.
            if (inUtcTime.Kind == DateTimeKind.Unspecified)
            {
                inUtcTime = DateTime.SpecifyKind(inUtcTime, DateTimeKind.Utc);
            }
            return inUtcTime.ToLocalTime();
        }
        public static DateTime ConvertLocalToUtcTime(this DateTime inLocalTime)
        {
            // Unspecified values are taken as local time; a value already marked Utc comes back
            // unchanged from ToUniversalTime.
            if (inLocalTime.Kind == DateTimeKind.Unspecified)
            {
                inLocalTime = DateTime.SpecifyKind(inLocalTime, DateTimeKind.Local);
            }
            return inLocalTime.ToUniversalTime();
        }
        /// <summary>
        /// The nullable overloads pass null straight through and otherwise delegate to the non-null
        /// versions above.
        /// </summary>
        public static DateTime? ConvertUtcToLocalTime(this DateTime? inUtcTime)
        {
            if (inUtcTime == null)
                return null;
            return inUtcTime.Value.ConvertUtcToLocalTime();
        }
        public static DateTime? ConvertLocalToUtcTime(this DateTime? inLocalTime)
        {
            if (inLocalTime == null)
                return null;
            return inLocalTime.Value.ConvertLocalToUtcTime();
        }

        /// <summary>
        /// Matches are copied to a list first because removing from the collection while
        /// enumerating it would throw. Each removal raises its own CollectionChanged event, and the
        /// return value is the number of items removed.
        /// </summary>
        public static int RemoveAll<T>(this System.Collections.ObjectModel.ObservableCollection<T> coll, Func<T, bool> condition)
        {
            List<T> itemsToRemove = coll.Where(condition).ToList();
            foreach (T item in itemsToRemove)
            {
                coll.Remove(item);
            }
            return itemsToRemove.Count;
        }
    }
}
