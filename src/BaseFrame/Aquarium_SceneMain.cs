/*
 * Scene entry component for the aquarium. Start calls Init, which opens the aquarium game UI
 * through UiNavigation, and OnDestroy calls AllDespawn.
 */
namespace BaseFrame
{
    using UnityEngine;
    using SYSAFEN;
    using static BaseFrame.BF_Enum;

    public class Aquarium_SceneMain : IBaseSceneMain
    {
        public MeshRenderer meshAquariumBg;

        #region Life Cycle
        private void Start()
        {
            this.Init();
        }

        public override void Init()
        {
            // The isInit guard lets Init be called more than once but opens the UI only on the
            // first call.
            if (this.isInit)
            {
                return;
            }
            this.isInit = true;

            Transform resource = UiNavigation.PushGameUi(eGameUi.Aquarium_Ui);
        }

        private void Spawn()
        {

        }

        public void Respawn()
        {

        }

        private void OnDestroy()
        {
            this.AllDespawn();
        }
        #endregion

        public void AllDespawn()
        {

        }
    }
}
