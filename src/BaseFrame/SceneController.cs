using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Base of the newer scene roots (InGameSceneController): the scene's controller is reachable
    /// as SceneController.Current while it is enabled.
    /// </summary>
    public class SceneController : MonoBehaviour
    {
        public static SceneController Current { get; private set; }

        /// <summary>The current scene controller as T, or null.</summary>
        public static T GetCurrent<T>() where T : SceneController
        {
            return Current as T;
        }

        protected virtual void OnEnable()
        {
            Current = this;
        }

        protected virtual void OnDisable()
        {
            if (Current == this)
                Current = null;
        }
    }
}
