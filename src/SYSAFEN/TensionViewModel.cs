/*
 * Tracks a fishing-line tension between 0 and 1 that starts at 0.5. Update adds a change scaled by
 * a weight looked up from the tension it would reach, using gentler tables for players below level
 * 13 outside the tutorial. It also refreshes TensionRandomValue about every three seconds. The
 * warning checks compare the current value with the value before the last Update, and Reset sets
 * TensionOutTime from the player level.
 */
using UnityEngine;

using UniRx;
using BaseFrame;
using System.Collections.Generic;

namespace SYSAFEN
{
    public class TensionViewModel
    {
        public float TensionValue { get; private set; }
        public float PreviousTensionValue { get; private set; }
        public float TensionRandomValue { get; private set; }
        public float TensionOutTime { get; private set; }

        private float _tensionElapsedTime;

        /// <summary>
        /// Each entry pairs an upper tension bound with a weight. The first bound above the tension
        /// wins, and GetSectionWeight falls back to 1.5 at 1 or above.
        /// </summary>
        private readonly List<Tuple<float, float>> _sectionWeights = new List<Tuple<float, float>>()
        {
            new Tuple<float, float>(.2f, .8f),
            new Tuple<float, float>(.7f, 1f),
            new Tuple<float, float>(1f, 1.5f),
        };
        
        private readonly List<Tuple<float, float>> _sectionWeightsOnlyLevel5 = new List<Tuple<float, float>>()
        {
            new Tuple<float, float>(.2f, .7f),
            new Tuple<float, float>(.7f, .8f),
            new Tuple<float, float>(1f, 1.0f),
        };
        
        private readonly List<Tuple<float, float>> _sectionWeightsOnlyLevel13 = new List<Tuple<float, float>>()
        {
            new Tuple<float, float>(.2f, .8f),
            new Tuple<float, float>(.7f, .85f),
            new Tuple<float, float>(1f, 1.1f),
        };

        /// <summary>
        /// Pairs level upper bounds with a tension-out time: level 4 gives 3, level 12 gives 1.5,
        /// and level 13 or higher gives 0.5.
        /// </summary>
        private readonly List<Tuple<int, float>> _tensionOutTimeToLevelSections = new List<Tuple<int, float>>()
        {
            new Tuple<int, float>(5, 3f),
            new Tuple<int, float>(13, 1.5f),
            new Tuple<int, float>(28, .5f),
            new Tuple<int, float>(int.MaxValue, .5f),
        };

        public void Reset(int playerLevel)
        {
            TensionValue = .5f;
            PreviousTensionValue = 0f;
            TensionRandomValue = 0f;
            _tensionElapsedTime = 0f;

            // Takes the first section whose level bound is above playerLevel.
            foreach (var section in _tensionOutTimeToLevelSections)
            {
                if (playerLevel >= section.Item1)
                    continue;
                
                TensionOutTime = section.Item2;
                Debug.LogFormat("[Tension] 텐션 아웃 시간 {0}, Level = {1}", TensionOutTime, playerLevel);
                break;
            }
        }

        /// <summary>
        /// PreviousTensionValue is saved first so the enter and exit checks can compare. With the
        /// default table, tension 0.6 and value 0.2 look up 0.8, which is below 1, so weight 1.5
        /// gives 0.9.
        /// </summary>
        public void Update(float value, int playerLevel)
        {
            PreviousTensionValue = TensionValue;

            var weight = GetSectionWeight(TensionValue + value, playerLevel);
            TensionValue = Mathf.Clamp(TensionValue + (value * weight), 0f, 1f);

            // Once three seconds have accumulated, the next call resets the clock and draws a new
            // random value between 0.9 and 1.3.
            if (_tensionElapsedTime < 3f)
            {
                _tensionElapsedTime += Time.deltaTime;
                return;
            }
            
            _tensionElapsedTime = 0f;
            TensionRandomValue = BF_Util.RandomRange(.9f, 1.3f);
        }

        public bool IsLowTension() => TensionValue <= .05f;
        public bool IsHighTension() => TensionValue >= .95f;
        public bool IsWarning() => IsLowTension() || IsHighTension();

        /// <summary>
        /// True only on the Update where the tension first reaches 0.05 or less, or 0.95 or more.
        /// </summary>
        public bool IsWarningEnter()
        {
            var prevWarning = PreviousTensionValue <= .05f || PreviousTensionValue >= .95f;
            return IsWarning() && !prevWarning;
        }
        
        public bool IsWarningExit()
        {
            var prevWarning = PreviousTensionValue <= .05f || PreviousTensionValue >= .95f;
            return !IsWarning() && prevWarning;
        }

        /// <summary>
        /// The tutorial always uses the default table. For level 3 outside the tutorial, tension
        /// 0.1 gives 0.7, 0.5 gives 0.8, and 0.9 gives 1.0.
        /// </summary>
        private float GetSectionWeight(float tension, int playerLevel)
        {
            var sections = _sectionWeights;
            
            if (InGame_TutorialFsm.IsPlaying() == false)
            {
                if (playerLevel < 5)
                    sections = _sectionWeightsOnlyLevel5;
                
                else if(playerLevel < 13)
                    sections = _sectionWeightsOnlyLevel13;
            }

            for (int i = 0; i < sections.Count; ++i)
            {
                var section = sections[i];
                if (tension < section.Item1) return section.Item2;
            }

            return 1.5f;
        }
    }
}
