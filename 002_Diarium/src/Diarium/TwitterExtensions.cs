/*
 * Adds a Join extension that concatenates any sequence's items, by their string form, with a
 * separator.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;

namespace Diarium
{
    public static class TwitterExtensions
    {
        public static string Join<T>(this IEnumerable<T> items, string separator)
        {
            return string.Join(separator, items.ToArray());
        }
    }
}
