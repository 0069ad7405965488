// Headless engine stand-in (not Unity): Transform members of older Unity versions that the scripts still call.
using System;

namespace UnityEngine
{
    public partial class Transform
    {
        /// <summary>Number of children (the old name of childCount).</summary>
        [Obsolete("use Transform.childCount")]
        public int GetChildCount() => childCount;
    }
}
