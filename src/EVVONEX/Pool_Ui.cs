/*
 * Test panel for BF_PoolManager: it spawns and despawns pooled players and two fish, keeping
 * buttons and labels in step with what is out. Players are kept in goPlayer and returned last-in,
 * first-out. Each fish has a bool that flips its button between spawning and despawning.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace BaseFrame
{
    public class Pool_Ui : IBaseUi
    {
        private bool bSpawnPlayer = false;
        private bool bSpawnFish1 = false;
        private bool bSpawnFish2 = false;

        //---
        private List<Transform> goPlayer;
        private Transform goFish1;
        private Transform goFish2;

        private void Awake ()
        {
            InitInternalButton();
            InitInternalLabel();
        }

        private void Start ()
        {
            goPlayer = new List<Transform>();

            Buttons["Button_DespawnPlayer"].interactable = false;
        }

        protected override void OnDestroy ()
        {
            base.OnDestroy();
        }
	
        public void BtnBack ()
        {
            BF_App.DebugLog("BtnBack");
        }

        public void BtnSpawnPlayer ()
        {
            Transform trans = BF_PoolManager.Instance.SpawnPlayer(1001);
			goPlayer.Add (trans);

            Buttons["Button_DespawnPlayer"].interactable = true;
        }

        /// <summary>
        /// Returns the most recently spawned player to the pool. It relies on Button_DespawnPlayer
        /// being non-interactable while goPlayer is empty, since the index would otherwise be -1.
        /// </summary>
        public void DespawnPlayer ()
        {
            BF_PoolManager.Instance.DespawnPlayer(goPlayer[goPlayer.Count - 1]);
            goPlayer.RemoveAt(goPlayer.Count - 1);

            if (goPlayer.Count == 0)
            {
                Buttons["Button_DespawnPlayer"].interactable = false;
            }
        }

        public void BtnFish1 ()
        {
            string status = string.Empty;

            //----
            if (bSpawnFish1 == true)
            {
                // The label shows the action the next press will perform, not the current state:
                // after despawning it reads "Spawn Fish1".
                BF_PoolManager.Instance.DespawnFish (goFish1.transform);
                status = "Spawn Fish1";
            }
            else
            {
                goFish1 = BF_PoolManager.Instance.SpawnFish(1101, null);
                status = "Despawn Fish1";
            }

            //----
            Labels["Text_Fish1"].text = status;

            //----
            bSpawnFish1 = !bSpawnFish1;
        }

        public void BtnFish2 ()
        {
            string status = string.Empty;

            //----
            if (bSpawnFish2 == true)
            {
                // Same toggle as BtnFish1, using Fish2's bool, transform field and label.
                BF_PoolManager.Instance.DespawnFish(goFish2.transform);
                status = "Spawn Fish2";
            }
            else
            {
                goFish2 = BF_PoolManager.Instance.SpawnFish(1102, null);
                status = "Despawn Fish2";
            }

            //----
            Labels["Text_Fish2"].text = status;

            //----
            bSpawnFish2 = !bSpawnFish2;
        }
    }
}
