using System;
using System.Collections.Generic;

namespace BaseFrame
{
    /// <summary>
    /// Extension methods used across the game.
    /// </summary>
    public static class BF_UnityExtension
    {
        /// <summary>Calls the action if there is one.</summary>
        public static void CallSafe(this Action action)
        {
            if (action != null)
                action();
        }

        public static void CallSafe<T>(this Action<T> action, T value)
        {
            if (action != null)
                action(value);
        }

        public static void DisposeSafe(this IDisposable disposable)
        {
            if (disposable != null)
                disposable.Dispose();
        }

        /// <summary>min &lt;= value &lt; max.</summary>
        public static bool IsBetweenThan(this int value, int min, int max)
        {
            return min <= value && value < max;
        }

        public static bool IsNullOrEmpty<T>(this List<T> list)
        {
            return list == null || list.Count == 0;
        }
    }
}
