/*
 * Writes messages to the Unity console, each prefixed with its category in brackets; verbose
 * messages go out only while the static verbose flag is set, and warnings always go out.
 */
using UnityEngine;

namespace BaseFrame
{
    public enum LogCategory
    {
        System,
        Contents,
        Service,
        Test,
    }

    /// <summary>
    /// Logging by category.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Shared by every caller; setting it false silences Verbose and VerboseFormat but never
        /// Warning.
        /// </summary>
        public static bool verbose = true;

        public static void Verbose(LogCategory category, string message)
        {
            if (verbose)
                Debug.Log("[" + category + "] " + message);
        }

        public static void VerboseFormat(LogCategory category, string format, params object[] args)
        {
            Verbose(category, string.Format(format, args));
        }

        public static void Warning(LogCategory category, string message)
        {
            Debug.LogWarning("[" + category + "] " + message);
        }
    }
}
