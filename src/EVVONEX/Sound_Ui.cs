/*
 * Test panel for BF_Sound that plays, stops, mutes and fades the lobby BGM group, and can play all
 * three BGM tracks at once. SetBgmButtonStatus is the one place that enables the lobby BGM
 * buttons, keyed by a state code each handler passes. The all-BGM pair is toggled separately
 * through bPlayAllBgm. Both fade paths end in StopBgm, which returns the buttons to the stopped
 * state.
 */
using UnityEngine;

namespace BaseFrame
{
    public class Sound_Ui : IBaseUi
    {
        private bool bToggleDot = false;
        private bool bMute = false;
        private bool bPlayAllBgm = false;

        private void Awake ()
        {
            InitInternalButton();
        }

        /// <summary>
        /// Reapplies the dot toggle whenever the panel becomes visible, so Button_Dot's visibility
        /// survives the panel being hidden and shown.
        /// </summary>
        private void OnEnable()
        {
            Buttons["Button_Dot"].gameObject.SetActive(bToggleDot);
        }

        protected override void OnDestroy ()
        {
            base.OnDestroy();
        }

        private void Start ()
        {
            // Starts in the stopped state. The bus stop button stays disabled until PlayAllBgm has
            // started something.
            SetBgmButtonStatus(1);

            Buttons["Button_StopBusBgm"].interactable = false;
        }
	
        public void BtnBack ()
        {
            BF_App.DebugLog("BtnBack");
        }

        public void Button_ViewDot ()
        {
            BF_App.DebugLog("Button_ViewDot");
            
            bToggleDot = !bToggleDot;

            Buttons["Button_Dot"].gameObject.SetActive(bToggleDot);
        }

        public void Button_ClickSoundForScript ()
        {
            BF_App.DebugLog("Button_ClickSoundForScript");
        }

        public void PlayBgm ()
        {
            BF_Sound.Instance.PlayBgm(BF_Enum.eSound.BgmLobby.ToString());
            SetBgmButtonStatus(0);
        }

        public void StopBgm ()
        {
            BF_Sound.Instance.StopBgm(BF_Enum.eSound.BgmLobby.ToString());
            SetBgmButtonStatus(1);
        }

        public void MuteBgm ()
        {
            bMute = !bMute;

            BF_Sound.Instance.SetMuteGroup(BF_Enum.eSound.BgmLobby.ToString(), bMute);
            SetBgmButtonStatus(2);
        }

        public void FadeOutBgm1 ()
        {
            // The fade and the scheduled StopBgm both use 3 seconds. Code 3 keeps every lobby
            // button disabled until StopBgm restores the stopped state.
            BF_Sound.Instance.FadeOutAllOfSound(BF_Enum.eSound.BgmLobby.ToString(), 3f);
            SetBgmButtonStatus(3);

            Invoke("StopBgm", 3f);
        }

        public void FadeOutBgm2 ()
        {
            BF_Sound.Instance.FadeSoundGroupToVolume(BF_Enum.eSound.BgmLobby.ToString(), 0f, 3f, OnCompleteFadeOut);
            SetBgmButtonStatus(3);
        }

        /// <summary>
        /// Puts the group volume back to 1 after the fade to 0, so the next play starts at full
        /// group volume, then stops playback.
        /// </summary>
        void OnCompleteFadeOut ()
        {
            BF_App.DebugLog("OnCompleteFadeOut");
            BF_Sound.Instance.SetGroupVolume(BF_Enum.eSound.BgmLobby.ToString(), 1f);

            StopBgm();
        }

        /// <summary>
        /// Codes: 0 playing, 1 stopped (only Play enabled), 2 after a mute toggle, 3 fading (all
        /// disabled). Every button is cleared first, so each code lists only what it enables, and
        /// an unknown code leaves all five disabled.
        /// </summary>
        public void SetBgmButtonStatus (int _type)
        {
                Buttons["Button_PlayBgm"].interactable = false;
                Buttons["Button_StopBgm"].interactable = false;
                Buttons["Button_MuteBgm"].interactable = false;
                Buttons["Button_FadeOutBgm1"].interactable = false;
                Buttons["Button_FadeOutBgm2"].interactable = false;

                switch (_type)
                {
                    case 0:
                        Buttons["Button_StopBgm"].interactable = true;
                        Buttons["Button_MuteBgm"].interactable = true;
                        Buttons["Button_FadeOutBgm1"].interactable = true;
                        Buttons["Button_FadeOutBgm2"].interactable = true;
                        break;

                    case 1:
                        Buttons["Button_PlayBgm"].interactable = true;
                        break;

                    case 2:
                        // While muted only the mute button works, so the group must be unmuted
                        // before stopping or fading. Play stays disabled either way.
                        if (bMute == false)
                        {
                            Buttons["Button_StopBgm"].interactable = true;
                            Buttons["Button_FadeOutBgm1"].interactable = true;
                            Buttons["Button_FadeOutBgm2"].interactable = true;
                        }
                        Buttons["Button_MuteBgm"].interactable = true;
                        break;

                    case 3:
                        break;
                }
        }

        public void PlayAllBgm ()
        {
            if (bPlayAllBgm == false)
            {
                BF_Sound.Instance.PlayBgm(BF_Enum.eSound.BgmTitle.ToString());
                BF_Sound.Instance.PlayBgm(BF_Enum.eSound.BgmLobby.ToString());
                BF_Sound.Instance.PlayBgm(BF_Enum.eSound.BgmInGame.ToString());

                bPlayAllBgm = true;

                Buttons["Button_PlayAllBgm"].interactable = false;
                Buttons["Button_StopBusBgm"].interactable = true;
            }
        }

        public void StopBusBgm ()
        {
            if (bPlayAllBgm == true)
            {
                // Stops by bus rather than by sound name, so the three tracks started in
                // PlayAllBgm end in one call.
                BF_Sound.Instance.StopBus(BF_Enum.eSound.BusBgm.ToString());

                bPlayAllBgm = false;

                Buttons["Button_PlayAllBgm"].interactable = true;
                Buttons["Button_StopBusBgm"].interactable = false;
            }
        }
    }
}
