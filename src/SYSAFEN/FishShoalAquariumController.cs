using System.Collections.Generic;
using BaseFrame;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// The school shown in an aquarium: SetFishSchool replaces the swimming fish with one per kept
    /// fish (its table pool model, at the aquarium scale). The fish go back to the pool when the
    /// school changes or the controller is despawned.
    /// </summary>
    public class FishShoalAquariumController : MonoBehaviour
    {
        [SerializeField] private float _radius = 4f;

        private readonly List<Transform> _spawned = new List<Transform>();

        public int FishCount { get { return _spawned.Count; } }

        public void SetFishSchool(List<FishInfo> fishes)
        {
            Clear();
            if (fishes == null)
                return;

            for (int i = 0; i < fishes.Count; i++)
            {
                var fishInfo = BF_Table.Instance.GetTblFishInfo(fishes[i].index);
                var fish = BF_PoolManager.Instance.SpawnFish(fishInfo.poolIndex, transform);
                if (fish == null)
                    continue;

                var angle = i * Mathf.PI * 2f / fishes.Count;
                fish.localPosition = new Vector3(Mathf.Cos(angle) * _radius, (i % 3) - 1f, Mathf.Sin(angle) * _radius);
                fish.localRotation = Quaternion.Euler(0f, -angle * Mathf.Rad2Deg, 0f);
                fish.localScale = Vector3.one * (fishInfo.scaleAqua > 0f ? fishInfo.scaleAqua : 1f);

                var controller = fish.GetComponent<FishController>();
                if (controller != null)
                    controller.PlayAnimation(FishAnim.Swim);
                _spawned.Add(fish);
            }
        }

        public void Clear()
        {
            foreach (var fish in _spawned)
            {
                if (fish != null)
                    BF_PoolManager.Instance.DespawnFish(fish);
            }
            _spawned.Clear();
        }

        /// <summary>Pool message: give the fish back with the school.</summary>
        private void OnDespawned()
        {
            Clear();
        }
    }
}
