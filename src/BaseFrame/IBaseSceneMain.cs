using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Base of the older scene roots (Aquarium_SceneMain): Init runs once, guarded by isInit.
    /// </summary>
    public class IBaseSceneMain : MonoBehaviour
    {
        public bool isInit { get; set; }

        /// <summary>Sets the scene up; overrides return early once isInit is set.</summary>
        public virtual void Init()
        {
            isInit = true;
        }
    }
}
