/*
 * Adds a ForEach extension that runs an action on each item of any sequence in enumeration order;
 * JsonHelper uses it to write indentation.
 */
using System;
using System.Collections.Generic;

namespace LocalizationEditor
{
    internal static class Extensions
    {
        public static void ForEach<T>(
     this IEnumerable<T> ie, Action<T> action)
        {
            foreach (var i in ie)
            {
                action(i);
            }
        }
    }
}
