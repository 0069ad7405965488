/*
 * Keeps the version and build number as asset data and formats them as display text prefixed with
 * "v".
 */
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// The game's version, read from Resources/ProjectInformation.
    /// </summary>
    public class BF_ProjectInformation : ScriptableObject
    {
        public string version = "1.0.0";
        public int buildNumber = 1;

        public string GetDisplayVersion()
        {
            return "v" + version;
        }

        public string GetDisplayBuildVersion()
        {
            // With the default values this gives "v1.0.0 (1)".
            return "v" + version + " (" + buildNumber + ")";
        }
    }
}
