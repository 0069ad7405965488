/*
 * Provides a cheat panel that lets a tester set the player level and switch the attack-up and
 * fish-rate cheats. On enable it reloads the saved flags through CheatManager and shows them on
 * the toggles. It then hooks each control to a handler, and each handler forwards an "ON"/"OFF" or
 * level string to CheatManager.ExecuteCommand and refreshes the base info UI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
	public class CheatKey_Ui : IBaseUi
	{
		[SerializeField] private InputField m_userLvIF = null;
		[SerializeField] private Button m_userLvBtn = null;

		[SerializeField] private Toggle m_userAttackUpToggle = null;
		[SerializeField] private Toggle m_fishRateToggle = null;
		[SerializeField] private Button m_closeBtn = null;


		private void OnEnable()
		{
			// Init must run before the two Load calls, because they only return fields that Init
			// fills from player prefs.
			CheatManager.Instance.Init();
			m_userAttackUpToggle.isOn = CheatManager.Instance.LoadUserAttackUp();
			m_fishRateToggle.isOn = CheatManager.Instance.LoadFishRate();

			//유저 레벨 숫자 InputField
			m_userLvIF.onValueChanged.AddListener(UserLevelInput);
			//유저 레벨 숫자 조정
			m_userLvBtn.onClick.AddListener(Button_UserLevelUp);

			//유저 공격력 UP
			m_userAttackUpToggle.onValueChanged.AddListener(UserAttackUpToggle);

			//물고기 출현율 UP
			m_fishRateToggle.onValueChanged.AddListener(FishRateOnToggle);

			//닫기
			m_closeBtn.onClick.AddListener(ButtonClose);
		}

		private void UserLevelInput(string _text)
		{
			m_userLvIF.text = _text;
		}
		/// <summary>
		/// 유저레벨 업
		/// </summary>
		private void Button_UserLevelUp()
		{	
			int userLv;
			// Accepts 1 to 60 inclusive. For example, "60" passes, while "0", "61" or non-numeric
			// text shows the warning popup instead. Because of this check, the level command's
			// int.Parse only receives a valid number.
			if(int.TryParse(m_userLvIF.text, out userLv) && 60 >= userLv && userLv > 0) 
			{
				CheatManager.Instance.ExecuteCommand(CheatManager.CHEAT_TYPE.UserLevel, userLv.ToString());

				BF_UiManager.Instance.ShowBaseInfoUi(true);

				BF_PopupManager.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, "Cheat", userLv + "Lv 치트적용", null, true);
			}
			else{
				BF_PopupManager.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, "Cheat", "레벨 1~60 으로 입력해주야합니다.", null, true);
			}
		}

		/// <summary>
		/// 유저 공격력 업 토글
		/// </summary>
		/// <param name="_isOn"></param>
		private void UserAttackUpToggle(bool _isOn)
		{
			string param = null;

			if(_isOn)
			{
				// The attack-up command also saves this flag, so this flag is stored both here and
				// in the command.
				CheatManager.Instance.SaveUserAttackUp(_isOn);
				param = "ON";
				CheatManager.Instance.ExecuteCommand(CheatManager.CHEAT_TYPE.UserAttackUp, param);
			}
			else
			{
				CheatManager.Instance.SaveUserAttackUp(_isOn);
				param = "OFF";
				CheatManager.Instance.ExecuteCommand(CheatManager.CHEAT_TYPE.UserAttackUp, param);
			}


			BF_UiManager.Instance.ShowBaseInfoUi(true);
		}

		/// <summary>
		/// 물고기 출현율 업
		/// </summary>
		/// <param name="_isOn"></param>
		private void FishRateOnToggle(bool _isOn)
		{
			string param = null;

			if(_isOn)
			{
				param = "ON";
				// Unlike the attack toggle, this handler does not save the flag itself; it is
				// persisted only through Command_FishRate.
				CheatManager.Instance.ExecuteCommand(CheatManager.CHEAT_TYPE.FishRate, param);

			}
			else
			{
				param = "OFF";
				CheatManager.Instance.ExecuteCommand(CheatManager.CHEAT_TYPE.FishRate, param);
			}

			BF_UiManager.Instance.ShowBaseInfoUi(true);
		}

		private void ButtonClose()
		{
			// Destroys the whole panel object rather than just hiding it, so reopening it requires
			// a new instance.
			Destroy(this.gameObject);
		}
	}
}
