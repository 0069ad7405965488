using UnityEngine.SceneManagement;

namespace BaseFrame
{
    /// <summary>
    /// Scene changes by eGameScene (the scene of the same name).
    /// </summary>
    public class BF_SceneManager : BF_Singleton<BF_SceneManager>
    {
        public BF_Enum.eGameScene currentScene = BF_Enum.eGameScene.Title;

        public void ChangeScene(BF_Enum.eGameScene scene, bool async)
        {
            currentScene = scene;
            if (async)
                SceneManager.LoadSceneAsync(scene.ToString());
            else
                SceneManager.LoadScene(scene.ToString());
        }
    }
}
