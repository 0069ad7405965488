/*
 * Drives the settings screen: it shows and toggles sound, vibration, push notifications, length
 * and weight units, and the interface language. It also shows the user id and build version, and
 * opens customer support, which can request a reward from a server. Every toggle follows the same
 * path: read the stored value, save its opposite through the owning singleton, then call the
 * matching Set… method to repaint the controls. Widgets are reached by fixed string names through
 * the base class's Sprites, Labels, Buttons and RectTransforms lookups, so each name used here
 * must exist in them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SYSAFEN;

namespace BaseFrame
{
    public class Setting_Ui : IBaseUi
    {
        /// <summary>
        /// 회원센터 서버URL
        /// </summary>
        public const string VELROVO_SUPPORT_URL = "https://reward-server.example:33364/GameData/GameReward.aspx";

        /// <summary>
        /// 회원센터 POST FIELD UUID
        /// </summary>
        public const string VELROVO_POST_FIELD_UUID = "idx";
        /// <summary>
        /// 회원센터 POST FIELD GAME ID
        /// </summary>
        public const string VELROVO_POST_FIELD_GAME_ID = "gameid";

        /// <summary>
        /// These result strings are only written to the log by the request callbacks in
        /// CallbackVelrovoCsResultCheck; nothing branches on them.
        /// </summary>
        public const string VELROVO_RESULT_ERROR = "Result error";
        public const string VELROVO_RESULT_COMPLETE = "Result complete";
        public const string VELROVO_RESUTT_TIMEOUT = "Result Timeout";

        /// <summary>
        /// 고객센터 URL
        /// </summary>
        public const string VELROVO_SUPPORT_URL_KR = "https://support.example/hc/ko";

        public const string VELROVO_SUPPORT_URL_GL = "https://support.example/hc/en-us";

        /// <summary>
        /// Instance field copied from BF_Define when the component is created, then posted as the
        /// gameid form field.
        /// </summary>
        public string VELROVO_GAME_ID = BF_Define.VELROVO_GAMEID;

        #region Fields
        /// <summary>
        /// Filled in Awake and used in two places: the label shown by SetUserId and the idx field
        /// of the reward request.
        /// </summary>
        public string USER_UUID = null;

        /// <summary>
        /// Holds the callback passed to SettingOpen until CloseUi clears it.
        /// </summary>
        private Action m_didOk = null;

		/// <summary>
		/// These three tweens are reused: each start routine rewrites endValueV3 before rebuilding
		/// and restarting the tween.
		/// </summary>
		public DOTweenAnimation unitLengthAni;
		public DOTweenAnimation unitWeightAni;
		public DOTweenAnimation languageListAni;

        [SerializeField]
        private Text _version;

        /// <summary>
        /// Created on the first reward request as a child object of this screen, then reused for
        /// later requests.
        /// </summary>
        private HttpClient _httpClient = null;

        #endregion

        #region UnityEngine's methods
        /// <summary>
        /// The UI lookups are filled before any Set… method reads them. USER_UUID is set here
        /// because Unity runs Awake before the first OnEnable, so the id label gets a value on
        /// first show.
        /// </summary>
        private void Awake()
        {
            InitInternalButton();

            InitInternalLabel();
            InitInternalSprite();

            InitInternalRectTransforms();

            USER_UUID = BF_SystemInfomation.USER_ID;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

		/// <summary>
		/// Clearing the stored callback stops it outliving the screen; it has already been invoked
		/// in SettingOpen.
		/// </summary>
		public override void CloseUi ()
		{
			this.m_didOk = null;

			base.CloseUi ();
		}

        private void Start()
        {
        }
        
        /// <summary>
        /// Every activation repaints all toggles from their saved values, so changes made elsewhere
        /// appear. The version label keeps its previous text if the ProjectInformation resource
        /// does not load.
        /// </summary>
        private void OnEnable()
        {
            this.SetSoundInfo();
            this.SetVibrationInfo();
            this.SetPushUi();
            this.SetUserId();
			this.SetUnitLength ();
			this.SetUnitWeight ();

            BF_ProjectInformation info = Resources.Load<BF_ProjectInformation>("ProjectInformation");
            if (info != null)
            {
                _version.text =  info.GetDisplayBuildVersion();
            }
        }

		/// <summary>
		/// Collapsing the language list here means it starts closed the next time the screen is
		/// shown.
		/// </summary>
		private void OnDisable ()
		{
			this.CloseLanguageList ();
		}
        #endregion

        #region Internal Methods
        /// <summary>
        /// The callback is stored and then invoked at once, before any user input, not when the
        /// user confirms. _isActiveBackKey is not read in this method.
        /// </summary>
        public void SettingOpen(Action _didOk = null, bool _isActiveBackKey = true)
        {
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ExtendScreenFullSize(this.Sprites["Setting_Blind"]);

            this.SetSoundInfo();
            this.SetVibrationInfo();
			this.SetUnitLength ();
			this.SetUnitWeight ();
            this.SetUserId();

			this.m_didOk = _didOk;
			BF_UnityExtension.CallSafe(this.m_didOk);
        }

        /// <summary>
        /// The click sound plays first, then the screen closes, and then the navigation singleton
        /// is told a back action happened.
        /// </summary>
        public void ButtonClose()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            this.CloseUi();

			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.DidInputBack ();
        }

        #region Sound
        /// <summary>
        /// 버튼 사운드 셋팅
        /// </summary>
        private void SetSoundInfo()
        {
            // On shows the highlight color and the localized On text; off shows the dark color and
            // the Off text.
            if (BF_Singleton<BF_Sound>.Instance.LoadSoundOnOff() == true)
            {
                //활성화
                this.Sprites["Setting_Sound_bg"].color = new Color(5 / 255f, 195 / 255f, 225 / 255f);
				this.Labels["Setting_Sound_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_On_L");
            }
            else
            {
                //비활성화
                this.Sprites["Setting_Sound_bg"].color = new Color(41 / 255f, 42 / 255f, 45 / 255f);
				this.Labels["Setting_Sound_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Off_L");
            }
        }

        /// <summary>
        /// 버튼 사운드 On Off 버튼
        /// </summary>
        public void ButtonSound()
        {
            // The click sound plays only when turning sound on, after the switch, since playing it
            // while turning sound off would be pointless. Turning sound on also restarts
            // background music.
            if (BF_Singleton<BF_Sound>.Instance.LoadSoundOnOff() == true)
            {
                BF_Singleton<BF_Sound>.Instance.SaveSoundOnOff(false);

                //사운드 끈 이후 Bgm 을 재생시키면 켜진다.
                //그래서.. 강제로 끔!!
                BF_Singleton<BF_Sound>.Instance.StopEverything();
            }
            else
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

                BF_Singleton<BF_Sound>.Instance.SaveSoundOnOff(true);

                BF_Singleton<BF_Sound>.Instance.PlayBgm();
            }

            this.SetSoundInfo();
        }

        /// <summary>
        /// 진동 셋팅
        /// </summary>
        private void SetVibrationInfo()
        {
			// The alternate vibration object is always hidden and the button always made clickable
			// before the saved state is shown.
			RectTransforms ["Setting_Vibration_ipad"].gameObject.SetActive (false);
			RectTransforms["Setting_Vibration"].GetComponent<Button>().interactable = true;

			if (BF_Vibration.LoadOnOff () == true) {
				//활성화
				this.Sprites["Setting_Vibration_bg"].color = new Color(5 / 255f, 195 / 255f, 225 / 255f);
				this.Labels["Setting_Vibration_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_On_L");
			} else {
				//비활성화
				this.Sprites["Setting_Vibration_bg"].color = new Color(41 / 255f, 42 / 255f, 45 / 255f);
				this.Labels["Setting_Vibration_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Off_L");
			}
        }

        /// <summary>
        /// 진동 On Off 버튼
        /// </summary>
        public void ButtonVibration()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            if (BF_Vibration.LoadOnOff() == true)
            {
                BF_Vibration.SetVibration(false);
            }
            else
            {
                BF_Vibration.SetVibration(true);
            }

            this.SetVibrationInfo();
        }
        #endregion

        #region Unit Setting

        /// <summary>
        /// The highlight background moves to x -231.5 for cm or -85.5 for yd, and the selected
        /// label turns white. Any other enum value leaves the controls unchanged.
        /// </summary>
        private void SetUnitLength ()
		{
			Debug.Log (BB_GlobalData.curUnitLength);

			if (BB_GlobalData.curUnitLength == BF_Enum.eLengthUnit.cm) {
				this.RectTransforms ["Setting_unit_length_bg"].transform.localPosition = new Vector3 (-231.5f, 106.7f, 0f);
				this.Labels ["Setting_unit_length_cm_Text"].color = Color.white;
				this.Labels ["Setting_unit_length_ft_Text"].color = Color.gray;
			} else if (BB_GlobalData.curUnitLength == BF_Enum.eLengthUnit.yd) {
				this.RectTransforms ["Setting_unit_length_bg"].transform.localPosition = new Vector3 (-85.5f, 106.7f, 0f);
				this.Labels ["Setting_unit_length_cm_Text"].color = Color.gray;
				this.Labels ["Setting_unit_length_ft_Text"].color = Color.white;
			}
		}

		/// <summary>
		/// This reads BB_GlobalData.curUnitLength, so the value saved by ButtonUnitLength must
		/// already be visible there. If it is neither cm nor yd, the previous end value is reused.
		/// </summary>
		private void UnitLengthAniStart ()
		{
			if (BB_GlobalData.curUnitLength == BF_Enum.eLengthUnit.cm) {
				this.unitLengthAni.endValueV3 = new Vector3 (-231.5f, 106.7f, 0f);
			} else if (BB_GlobalData.curUnitLength == BF_Enum.eLengthUnit.yd) {
				this.unitLengthAni.endValueV3 = new Vector3 (-85.5f, 106.7f, 0f);
			}
			// isFrom false makes the tween run toward endValueV3. DOKill stops a running tween
			// before a new one is built, so rapid taps don't stack animations.
			this.unitLengthAni.isFrom = false;
			this.unitLengthAni.DOKill ();
			this.unitLengthAni.CreateTween ();
			this.unitLengthAni.DORestart (false);
		}

		/// <summary>
		/// Called when the slide tween ends. It snaps the background and repaints the label colors
		/// to match the current unit.
		/// </summary>
		public void UnitLengthAniComplete ()
		{
			SetUnitLength ();
		}

		public void ButtonUnitLength ()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect ("FX_UI_Button");

			// Any stored value other than cm is treated as yd-side, so this press switches it to
			// cm.
			if (BF_Singleton<BF_DataManager>.Instance.LoadCurrentLengh () == BF_Enum.eLengthUnit.cm) {
				BF_Singleton<BF_DataManager>.Instance.SaveCurrentLengh (BF_Enum.eLengthUnit.yd);
			} else {
				BF_Singleton<BF_DataManager>.Instance.SaveCurrentLengh (BF_Enum.eLengthUnit.cm);
			}
			UnitLengthAniStart ();
		}

		/// <summary>
		/// Same layout as SetUnitLength: kg puts the background at -231.5, lbs at -85.5.
		/// </summary>
		private void SetUnitWeight ()
		{
			Debug.Log (BB_GlobalData.curUnitWeight);
			if (BB_GlobalData.curUnitWeight == BF_Enum.eWeightUnit.kg) {
				this.RectTransforms ["Setting_unit_weight_bg"].transform.localPosition = new Vector3 (-231.5f, 106.7f, 0f);
				this.Labels ["Setting_unit_weight_kg_Text"].color = Color.white;
				this.Labels ["Setting_unit_weight_lbs_Text"].color = Color.gray;
			} else if (BB_GlobalData.curUnitWeight == BF_Enum.eWeightUnit.lbs) {
				this.RectTransforms ["Setting_unit_weight_bg"].transform.localPosition = new Vector3 (-85.5f, 106.7f, 0f);
				this.Labels ["Setting_unit_weight_kg_Text"].color = Color.gray;
				this.Labels ["Setting_unit_weight_lbs_Text"].color = Color.white;
			}
		}

		/// <summary>
		/// Mirrors UnitLengthAniStart, reading BB_GlobalData.curUnitWeight, which must already hold
		/// the newly saved unit.
		/// </summary>
		private void UnitWeightAniStart ()
		{
			if (BB_GlobalData.curUnitWeight == BF_Enum.eWeightUnit.kg) {
				this.unitWeightAni.endValueV3 = new Vector3 (-231.5f, 106.7f, 0f);
			} else if (BB_GlobalData.curUnitWeight == BF_Enum.eWeightUnit.lbs) {
				this.unitWeightAni.endValueV3 = new Vector3 (-85.5f, 106.7f, 0f);
			}
			this.unitWeightAni.isFrom = false;
			this.unitWeightAni.DOKill ();
			this.unitWeightAni.CreateTween ();
			this.unitWeightAni.DORestart (false);
		}

		public void UnitWeightAniComplete ()
		{
			SetUnitWeight ();
		}

		public void ButtonUnitWeight ()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect ("FX_UI_Button");
			// Any stored value other than kg switches to kg.
			if (BF_Singleton<BF_DataManager>.Instance.LoadCurrentWeight () == BF_Enum.eWeightUnit.kg) {
				BF_Singleton<BF_DataManager>.Instance.SaveCurrentWeight (BF_Enum.eWeightUnit.lbs);
			} else {
				BF_Singleton<BF_DataManager>.Instance.SaveCurrentWeight (BF_Enum.eWeightUnit.kg);
			}
			UnitWeightAniStart ();
		}
        #endregion

		#region User ID
        public void SetUserId()
        {
			// USER_UUID is null until Awake has run, so calling this earlier leaves the label
			// empty.
			this.Labels["Setting_User_id_Text"].text = USER_UUID;
        }

        #endregion

		#region Language

		/// <summary>
		/// Empty handler, still called at the end of BtnSetLanguage.
		/// </summary>
		public void BtnSetPopupLanguage ()
		{
		}

		/// <summary>
		/// _language is a zero-based index into BF_Define.aLanguage. It is stored on BF_App,
		/// applied to localization and saved, in that order.
		/// </summary>
		public void BtnSetLanguage (int _language)
		{
			BF_Singleton_MonoBehaviour<BF_App>.Instance.language = _language;
			BF_Singleton<BF_Localization>.Instance.SetCurrentLanguage (BF_Define.aLanguage [_language]);
			BF_Singleton_MonoBehaviour<BF_App>.Instance.SaveLanguage (_language);
			BtnSetPopupLanguage ();
		}

		public void OpenLanguageList ()
		{
			// Eight slots are assumed. BF_Define.aLanguage and aLanguageName need at least eight
			// entries, and there must be slot buttons and labels numbered 1 to 8. The slot for the
			// current language is disabled so it cannot be chosen again.
			for (int i = 0; i < 8; i++) {
				if (BF_Define.aLanguage [i] == BF_Singleton<BF_Localization>.Instance.GetCurrentLanguage ()) {
					this.Buttons [string.Format ("Setting_language_slot_{0}", i + 1)].enabled = false;
				} else {
					this.Buttons [string.Format ("Setting_language_slot_{0}", i + 1)].enabled = true;
				}
				this.Labels [string.Format ("Setting_language_slot{0}_Text", i + 1)].text = BF_Define.aLanguageName [i];
			}

			// The list opens by scaling to (1,1,1).
			this.languageListAni.endValueV3 = Vector3.one;
			this.languageListAni.isFrom = false;
			this.languageListAni.DOKill ();
			this.languageListAni.CreateTween ();
			this.languageListAni.DORestart (false);

			this.RectTransforms ["Setting_open_arrow"].gameObject.SetActive (false);
			this.RectTransforms ["Setting_close_arrow"].gameObject.SetActive (true);
		}

		public void CloseLanguageList ()
		{
			// Scaling y to 0 collapses the list vertically while keeping its width.
			this.languageListAni.endValueV3 = new Vector3 (1f, 0f, 1f);
			this.languageListAni.isFrom = false;
			this.languageListAni.DOKill ();
			this.languageListAni.CreateTween ();
			this.languageListAni.DORestart (false);

			this.RectTransforms ["Setting_open_arrow"].gameObject.SetActive (true);
			this.RectTransforms ["Setting_close_arrow"].gameObject.SetActive (false);
		}

		public void ButtonLanguageList ()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

			// Whether the open arrow is active serves as the list's open or closed state; the open
			// and close routines switch the arrows in opposite ways.
			if (this.RectTransforms ["Setting_open_arrow"].gameObject.activeSelf) {
				OpenLanguageList ();
			} else {
				CloseLanguageList ();
			}
		}

		/// <summary>
		/// _number is one-based like the slot names. For example, slot 3 sets and saves
		/// aLanguage[2].
		/// </summary>
		public void ButtonLanguageSlot (int _number)
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			BF_Singleton<BF_Localization>.Instance.SetCurrentLanguage (BF_Define.aLanguage [_number - 1]);
			Debug.Log ("BF_Define.aLanguage[" + (_number - 1) + "]: " + BF_Define.aLanguage [_number - 1]);

			BF_Singleton_MonoBehaviour<BF_App> .Instance.SaveLanguage(_number - 1);

			// Sound and vibration are repainted so their On and Off labels appear in the new
			// language.
			this.SetSoundInfo();
			this.SetVibrationInfo();

			CloseLanguageList ();
		}
		#endregion

		#region push
		private void SetPushUi ()
		{
			// Exactly one of the On and Off backgrounds is made active.
			if (BF_Singleton_MonoBehaviour<BF_Platform>.Instance.LoadPushOnOff() == true) {
				this.RectTransforms ["Setting_push_On_bg"].gameObject.SetActive (true);
				this.RectTransforms ["Setting_push_Off_bg"].gameObject.SetActive (false);
			} else {
				this.RectTransforms ["Setting_push_Off_bg"].gameObject.SetActive (true);
				this.RectTransforms ["Setting_push_On_bg"].gameObject.SetActive (false);
			}
		}

		public void ButtonPush ()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

			if (BF_Singleton_MonoBehaviour<BF_Platform>.Instance.LoadPushOnOff() == true) {
				BF_Singleton_MonoBehaviour<BF_Platform>.Instance.SavePushOnOff (false);

				// The consent notice appears only when BF_App.IsKorean() is true. It formats the
				// current date and time into the localized text.
				if (BF_App.IsKorean () == true) {
					string _title = BF_Singleton<BF_Localization>.Instance.GetTextCommon ("Common_Notify_L");
					string _desc = string.Format (BF_Singleton<BF_Localization>.Instance.GetTextPopup ("Popup_Push_Denial"),BF_Time.GetNowDateTime (false));
					BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice (BF_Enum.ePopupType.Notice1, _title, _desc);
				}

			} else {
				BF_Singleton_MonoBehaviour<BF_Platform>.Instance.SavePushOnOff (true);

				if (BF_App.IsKorean () == true) {
					string _title = BF_Singleton<BF_Localization>.Instance.GetTextCommon ("Common_Notify_L");
					string _desc = string.Format (BF_Singleton<BF_Localization>.Instance.GetTextPopup ("Popup_Push_Agree"),BF_Time.GetNowDateTime (false));
					BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice (BF_Enum.ePopupType.Notice1, _title, _desc);
				}
			}
			// The saved value is read back after saving, and that value is what gets passed to the
			// plugin's service switch.
			bool _isEnable = BF_Singleton_MonoBehaviour<BF_Platform> .Instance.LoadPushOnOff ();
			IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.enableService (_isEnable);
			
			this.SetPushUi ();
		}
		#endregion

		#region Pespage
		public void ButtonFacebookPage () {
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

			string _facebook_page = "https://www.facebook.com/examplegamespage";

			Application.OpenURL (_facebook_page);
		}

		/// <summary>
		/// The Korean support page opens when BF_App.IsKorean() is true; otherwise the global page
		/// opens.
		/// </summary>
		public void CallbackVelrovoCsUrl ()
		{
			if (BF_App.IsKorean () == true) {
				Application.OpenURL (VELROVO_SUPPORT_URL_KR);
			} else {
				Application.OpenURL (VELROVO_SUPPORT_URL_GL);
			}
		}

		public void CallbackVelrovoCsResultCheck()
		{
			// With no connection, no request is sent and a network-error notice is shown instead.
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				// The client object is created once, parented to this screen and named, and the
				// same name is used as its client id.
				if (null == this._httpClient) {
					GameObject _clientTarget = new GameObject ();
					_clientTarget.name = "HttpVelrovoCS";
					_clientTarget.transform.SetParent (this.transform);
					this._httpClient = _clientTarget.AddComponent<HttpClient> ();
					this._httpClient.SetClientID (_clientTarget.name);
				}

				// The form posts the game id under gameid and USER_UUID under idx.
				WWWForm _params = new WWWForm ();
				_params.AddField (VELROVO_POST_FIELD_GAME_ID, this.VELROVO_GAME_ID);
				_params.AddField (VELROVO_POST_FIELD_UUID, this.USER_UUID);
			
				HttpRequest _request = new HttpRequest ();
				_request.PostForm (VELROVO_SUPPORT_URL, _params);
				// The trimmed response body is parsed as an integer, and a failed parse leaves 0.
				// For example, " 25\n" gives 25 and takes the reward branch, while "abc" or "0"
				// gives 0 and shows the condition notice.
				_request.OnComplete ((www, request) => {
					Debug.LogFormat ("http text - {0}", www.text);
					string _result = www.text.Trim ();
					int _value = 0;
					int.TryParse (_result, out _value);
					Debug.LogFormat ("velrovo cs result : {0}", _value);
					if(_value <= 0){

						string _title = BF_Singleton<BF_Localization>.Instance.GetTextCommon ("Common_Notify_L"); 
						string _desc = BF_Singleton<BF_Localization>.Instance.GetTextPopup ("Popup_CustomerSupport_Condition"); 
						BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice (BF_Enum.ePopupType.Notice1, _title, _desc);
					} else {

						// The diamonds are added and saved locally before the reward popup opens.
						BF_App.Ioc.GetInstance<PlayerViewModel>().AddDiamond (_value);
						BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData ();

						string _title = BF_Singleton<BF_Localization>.Instance.GetTextCommon ("Common_Title_Reward_L"); 
						string _desc = BF_Singleton<BF_Localization>.Instance.GetTextPopup ("Popup_CustomerSupport_Reward"); 

						List<int> _itemType = new List<int> ();
						List<int> _itemNum = new List<int> ();
						// The popup gets one item, with type -1 and the parsed amount as its
						// count.
						_itemType.Add(-1);
						_itemNum.Add(_value);
						BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward (BF_Enum.ePopupType.ItemReward1,_title,_desc,_itemType,_itemNum);
						BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ShowBaseInfoUi (true);
					}
				});
				// Error, timeout and finish only log; the user gets no popup in these cases.
				_request.OnError ((www, request) => {
					Debug.LogFormat ("velrovo cs result : {0}", VELROVO_RESULT_ERROR);
				});
				_request.OnTimeOut ((www, request) => {
					Debug.LogFormat ("velrovo cs result : {0}", VELROVO_RESUTT_TIMEOUT);
				});
				_request.OnFinish ((www, request) => {
					Debug.LogFormat ("velrovo cs result : {0}", VELROVO_RESULT_COMPLETE);
				});

				// The request is queued on the shared client; the callbacks above run when it
				// responds.
				this._httpClient.Request (_request);
			} else {
				string _title = BF_Singleton<BF_Localization>.Instance.GetTextCommon ("Common_Notify_L"); 
				string _desc = BF_Singleton<BF_Localization>.Instance.GetTextPopup ("Popup_NetworkError"); 
				BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice (BF_Enum.ePopupType.Notice1, _title, _desc);
			}
		}

		/// <summary>
		/// The two-button popup takes the reward check as its first callback and the support page
		/// opener as its second.
		/// </summary>
		public void ButtonVelrovoCsOpenPopup ()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

			string _title = BF_Singleton<BF_Localization>.Instance.GetTextCommon ("Common_Title_CustomerSupport_L"); 
			string _desc = BF_Singleton<BF_Localization>.Instance.GetTextPopup ("Popup_CustomerSupport_Info");
			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenTwoLinkBtn (BF_Enum.ePopupType.TwoBtnLinkUrl, _title, _desc, CallbackVelrovoCsResultCheck, CallbackVelrovoCsUrl);
		}
		#endregion
        #endregion
    }
}
