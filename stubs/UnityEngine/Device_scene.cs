// Headless engine stand-in (not Unity): Handheld. There is no device to shake, so Vibrate only counts the calls.
namespace UnityEngine
{
    public static partial class Handheld
    {
        /// <summary>How many times Vibrate was called (read by tests).</summary>
        public static int VibrateCount { get; private set; }

        public static void Vibrate() { VibrateCount++; }
    }
}
