/*
 * Extension method that treats a null or zero-count ICollection as empty, so callers need no
 * separate null check.
 */
using System.Collections;
using System.Collections.Generic;

namespace BarcodeTracker.Helpers
{
    public static class Functions
    {
        public static bool IsNullOrEmpty(this ICollection collection)
        {
            return collection == null || collection.Count == 0;
        }
    }
}
