// Headless engine stand-in (not Unity): the UnityEngine.Diagnostics namespace, which game files import.
namespace UnityEngine.Diagnostics
{
    /// <summary>Kinds of forced crash Unity's Diagnostics.Utils offers (nothing here crashes).</summary>
    public enum ForcedCrashCategory
    {
        AccessViolation,
        FatalError,
        Abort,
        PureVirtualFunction,
    }
}
