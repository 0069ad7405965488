using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SYSAFEN;

namespace BaseFrame
{
    /// <summary>
    /// Background music and effects by name. Each name is a sound group with its own AudioSource (clip
    /// Resources "Sound/&lt;name&gt;") on one object kept across scenes; BGM groups are on bus "BusBgm", effects on
    /// "BusEffect". The screen's music stops the other BGMs and gives way to a BGM by name; BGMs by name play
    /// beside each other. BGM and effects are switched on and off by the saved settings
    /// (BF_Define.KEY_SETTING_SOUND_BGM / _EFFECT); fades run on unscaled time.
    /// </summary>
    public class BF_Sound : BF_Singleton<BF_Sound>
    {
        public const string SOUND_PATH = "Sound/";
        public const string BUS_BGM = "BusBgm";
        public const string BUS_EFFECT = "BusEffect";

        // The screens' music: PlayBgm() picks one of these for the screen shown.
        public const string BGM_LOBBY = "FX_Lobby";
        public const string BGM_FIGHTING = "BGM_Play_Fighting_01";
        public const string BGM_UNDERWATER = "BGM_Underwater";

        // Jingles played on the BGM channel once rather than looped.
        private static readonly HashSet<string> s_oneShotBgm = new HashSet<string> { "FX_Award", "BGM_Award" };

        private class Group
        {
            public string name;
            public string bus;
            public AudioSource source;
            public float volume = 1f;
            public bool mute;
        }

        private class Fade
        {
            public Group group;
            public float from;
            public float to;
            public float duration;
            public float elapsed;
            public bool stopAtEnd;
            public Action onComplete;
        }

        private class Delayed
        {
            public string name;
            public float remain;
        }

        private GameObject m_root;
        private readonly Dictionary<string, Group> m_groups = new Dictionary<string, Group>();
        private readonly List<Fade> m_fades = new List<Fade>();
        private readonly List<Delayed> m_delayed = new List<Delayed>();
        private string m_nowBgm;

        /// <summary>The screen's music now playing (or asked for while BGM is off); null when none.</summary>
        public string NowBgm { get { return m_nowBgm; } }

        #region Load
        /// <summary>Makes the sound object (BF_App's loading); the settings are read from PlayerPrefs as used.</summary>
        public void Init()
        {
            EnsureRoot();
            Debug.Log(string.Format("[BF_Sound] Init, bgm {0}, effect {1}", LoadBgmOnOff() ? "on" : "off", LoadEffectOnOff() ? "on" : "off"));
        }
        #endregion

        #region Settings
        public bool LoadBgmOnOff() { return PlayerPrefs.GetInt(BF_Define.KEY_SETTING_SOUND_BGM, 1) == 1; }
        public bool LoadEffectOnOff() { return PlayerPrefs.GetInt(BF_Define.KEY_SETTING_SOUND_EFFECT, 1) == 1; }

        /// <summary>Saves the BGM switch; off stops the music (it comes back with the next PlayBgm once on).</summary>
        public void SaveBgmOnOff(bool on)
        {
            PlayerPrefs.SetInt(BF_Define.KEY_SETTING_SOUND_BGM, on ? 1 : 0);
            PlayerPrefs.Save();
            if (!on)
                StopGroups(BUS_BGM);
        }

        /// <summary>Saves the effect switch; off stops the effects playing.</summary>
        public void SaveEffectOnOff(bool on)
        {
            PlayerPrefs.SetInt(BF_Define.KEY_SETTING_SOUND_EFFECT, on ? 1 : 0);
            PlayerPrefs.Save();
            if (!on)
            {
                m_delayed.Clear();
                StopGroups(BUS_EFFECT);
            }
        }

        /// <summary>The setting screen's one switch: on while BGM or effects are on.</summary>
        public bool LoadSoundOnOff()
        {
            return LoadBgmOnOff() || LoadEffectOnOff();
        }

        /// <summary>Saves the one switch for both BGM and effects.</summary>
        public void SaveSoundOnOff(bool on)
        {
            PlayerPrefs.SetInt(BF_Define.KEY_SETTING_SOUND, on ? 1 : 0);
            SaveBgmOnOff(on);
            SaveEffectOnOff(on);
        }
        #endregion

        #region Bgm
        /// <summary>Plays the music of the screen shown (kept on if it is already playing), stopping the other BGMs.</summary>
        public void PlayBgm()
        {
            string name = GetScreenBgm();
            foreach (var group in m_groups.Values)
                if (group.bus == BUS_BGM && group.name != name)
                    StopGroup(group.name);
            m_nowBgm = name;
            PlayBgm(name);
        }

        /// <summary>Plays a BGM by name in place of the screen's music; again the same name keeps it playing.</summary>
        public void PlayBgm(string name)
        {
            if (string.IsNullOrEmpty(name))
                return;
            if (m_nowBgm != null && m_nowBgm != name)
            {
                StopGroup(m_nowBgm);
                m_nowBgm = null;
            }
            if (!LoadBgmOnOff())
                return;

            var group = GetGroup(name, BUS_BGM);
            if (group.source.isPlaying && !IsFading(group))
                return;
            CancelFades(group);
            group.source.loop = !s_oneShotBgm.Contains(name);
            group.source.volume = group.volume;
            group.source.Play();
        }

        public void StopBgm(string name)
        {
            StopGroup(name);
            if (m_nowBgm == name)
                m_nowBgm = null;
        }

        /// <summary>Stops the BGM playing now.</summary>
        public void StopNowBgm()
        {
            if (m_nowBgm != null)
                StopBgm(m_nowBgm);
        }

        /// <summary>The BGM for the screen shown: fighting in a fight, underwater in the aquarium, else the lobby's.</summary>
        private static string GetScreenBgm()
        {
            if (SceneManager.GetActiveScene().name == BF_Enum.eGameScene.Aquarium.ToString())
                return BGM_UNDERWATER;

            var navigation = UnityEngine.Object.FindObjectOfType<UiNavigation>();
            if (navigation == null)
                return BGM_LOBBY;
            switch (navigation.CurrentGameUi.Value)
            {
                case BF_Enum.eGameUi.InGame_Ui:
                    var fighting = UnityEngine.Object.FindObjectOfType<FightingViewController>();
                    return fighting != null && fighting.IsVisible ? BGM_FIGHTING : BGM_LOBBY;
                case BF_Enum.eGameUi.Aquarium_Ui:
                    return BGM_UNDERWATER;
                default:
                    return BGM_LOBBY;
            }
        }
        #endregion

        #region Effect
        public void PlayEffect(string name)
        {
            PlayEffect(name, 0f);
        }

        /// <summary>Plays an effect by name after delay seconds (unscaled); nothing while effects are off.</summary>
        public void PlayEffect(string name, float delay)
        {
            if (string.IsNullOrEmpty(name) || !LoadEffectOnOff())
                return;
            if (delay > 0f)
            {
                EnsureRoot();
                m_delayed.Add(new Delayed { name = name, remain = delay });
                return;
            }
            var group = GetGroup(name, BUS_EFFECT);
            CancelFades(group);
            group.source.loop = false;
            group.source.volume = group.volume;
            group.source.Play();
        }

        /// <summary>Stops an effect, and its plays still waiting on a delay.</summary>
        public void StopEffect(string name)
        {
            m_delayed.RemoveAll(d => d.name == name);
            StopGroup(name);
        }
        #endregion

        #region Groups, buses, fades
        public void SetMuteGroup(string name, bool mute)
        {
            var group = GetGroup(name, null);
            group.mute = mute;
            group.source.mute = mute;
        }

        public void SetGroupVolume(string name, float volume)
        {
            var group = GetGroup(name, null);
            CancelFades(group);
            group.volume = Mathf.Clamp01(volume);
            group.source.volume = group.volume;
        }

        public float GetGroupVolume(string name)
        {
            Group group;
            return m_groups.TryGetValue(name, out group) ? group.volume : 1f;
        }

        /// <summary>Fades the group's volume to volume over seconds, then calls onComplete; the volume stays.</summary>
        public void FadeSoundGroupToVolume(string name, float volume, float seconds, Action onComplete)
        {
            var group = GetGroup(name, null);
            CancelFades(group);
            m_fades.Add(new Fade
            {
                group = group, from = group.source.volume, to = Mathf.Clamp01(volume),
                duration = Mathf.Max(0f, seconds), onComplete = onComplete,
            });
        }

        /// <summary>Fades out what the group is playing over seconds and stops it; its volume comes back for the next play.</summary>
        public void FadeOutAllOfSound(string name, float seconds)
        {
            var group = GetGroup(name, null);
            if (!group.source.isPlaying)
                return;
            CancelFades(group);
            m_fades.Add(new Fade { group = group, from = group.source.volume, to = 0f, duration = Mathf.Max(0f, seconds), stopAtEnd = true });
        }

        /// <summary>Stops every group on a bus ("BusBgm" or "BusEffect").</summary>
        public void StopBus(string bus)
        {
            StopGroups(bus);
            if (bus == BUS_BGM)
                m_nowBgm = null;
            else if (bus == BUS_EFFECT)
                m_delayed.Clear();
        }

        /// <summary>Stops all sound, waiting effects and fades.</summary>
        public void StopEverything()
        {
            m_delayed.Clear();
            m_fades.Clear();
            foreach (var group in m_groups.Values)
            {
                if (group.source != null)
                {
                    group.source.Stop();
                    group.source.volume = group.volume;
                }
            }
            m_nowBgm = null;
        }

        public bool IsPlaying(string name)
        {
            Group group;
            return m_groups.TryGetValue(name, out group) && group.source != null && group.source.isPlaying;
        }
        #endregion

        #region Internal
        private void EnsureRoot()
        {
            if (m_root != null)
                return;
            // A fresh world (or a first use): the groups' sources went with the old object.
            m_groups.Clear();
            m_fades.Clear();
            m_delayed.Clear();
            m_nowBgm = null;
            m_root = new GameObject("BF_Sound");
            UnityEngine.Object.DontDestroyOnLoad(m_root);
            m_root.AddComponent<BF_SoundRunner>().onUpdate = Tick;
        }

        /// <summary>The group of a name, made on first use (bus null: BGM if it is the BGM now, else effect).</summary>
        private Group GetGroup(string name, string bus)
        {
            EnsureRoot();
            Group group;
            if (m_groups.TryGetValue(name, out group) && group.source != null)
            {
                if (bus != null)
                    group.bus = bus;
                return group;
            }
            var go = new GameObject(name);
            go.transform.SetParent(m_root.transform, false);
            var source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = Resources.Load<AudioClip>(SOUND_PATH + name);
            if (source.clip == null)
                Debug.LogWarning("[BF_Sound] No clip " + SOUND_PATH + name);
            group = new Group { name = name, bus = bus ?? (name == m_nowBgm ? BUS_BGM : BUS_EFFECT), source = source };
            m_groups[name] = group;
            return group;
        }

        private void StopGroup(string name)
        {
            Group group;
            if (!m_groups.TryGetValue(name, out group) || group.source == null)
                return;
            CancelFades(group);
            group.source.Stop();
            group.source.volume = group.volume;
        }

        private void StopGroups(string bus)
        {
            foreach (var group in m_groups.Values)
                if (group.bus == bus)
                    StopGroup(group.name);
        }

        private bool IsFading(Group group)
        {
            return m_fades.Exists(f => f.group == group && f.stopAtEnd);
        }

        private void CancelFades(Group group)
        {
            m_fades.RemoveAll(f => f.group == group);
        }

        /// <summary>Each frame (unscaled seconds): delayed effects come due and fades move on.</summary>
        private void Tick(float dt)
        {
            for (int i = m_delayed.Count - 1; i >= 0; i--)
            {
                if (i >= m_delayed.Count)
                    continue;
                var d = m_delayed[i];
                d.remain -= dt;
                if (d.remain <= 0f)
                {
                    m_delayed.Remove(d);
                    PlayEffect(d.name, 0f);
                }
            }

            foreach (var fade in m_fades.ToArray())
            {
                if (fade.group.source == null)
                {
                    m_fades.Remove(fade);
                    continue;
                }
                fade.elapsed += dt;
                float t = fade.duration > 0f ? Mathf.Clamp01(fade.elapsed / fade.duration) : 1f;
                fade.group.source.volume = Mathf.Lerp(fade.from, fade.to, t);
                if (t < 1f)
                    continue;

                m_fades.Remove(fade);
                if (fade.stopAtEnd)
                {
                    fade.group.source.Stop();
                    fade.group.source.volume = fade.group.volume;
                }
                else
                {
                    fade.group.volume = fade.to;
                }
                if (fade.onComplete != null)
                    fade.onComplete();
            }
        }
        #endregion
    }

    /// <summary>Runs BF_Sound's delays and fades with the frame loop.</summary>
    public class BF_SoundRunner : MonoBehaviour
    {
        internal Action<float> onUpdate;

        private void Update()
        {
            if (onUpdate != null)
                onUpdate(Time.unscaledDeltaTime);
        }
    }
}
