/*
 * Runs the cheat commands and holds their persisted on/off flags. The constructor maps each
 * CHEAT_TYPE to a command object. ExecuteCommand looks up the command for a type and passes it a
 * text argument. The attack-up and fish-rate commands turn "ON"/"OFF" back into calls to the Save
 * methods on the singleton, which write player prefs and the cached fields. Init reloads those
 * fields from prefs, and the Load methods read them.
 */
using System.Collections.Generic;

namespace BaseFrame
{
	public class CheatManager : BF_Singleton_MonoBehaviour<CheatManager>
	{
		/// <summary>
		/// Holds one command per cheat type and is filled only in the constructor.
		/// </summary>
		private Dictionary<CHEAT_TYPE, ICommand> m_dicCommands = new Dictionary<CHEAT_TYPE, ICommand>();

		private bool isFishRate; //물고기 출현률 UP
		private bool isAttackUp;  //유저 공격력 UP

		public CheatManager()
		{
			RegisterCommand(CHEAT_TYPE.UserLevel, new Command_UserLevel());
			RegisterCommand(CHEAT_TYPE.UserAttackUp, new Command_UserAttackUp());
			// Dictionary.Add throws on a duplicate key, so each type can be registered only once.
			RegisterCommand(CHEAT_TYPE.FishRate, new Command_FishRate());
		}

		public void Init()
		{
			// Both flags default to false when the pref has never been saved.
			isAttackUp = BF_PlayerPrefs.GetBool("USER_ATTACK", false);
			isFishRate = BF_PlayerPrefs.GetBool("FISH_RATE", false);
		}

		private void RegisterCommand(CHEAT_TYPE _key, ICommand _cmd)
		{
			m_dicCommands.Add(_key, _cmd);
		}

		/// <summary>
		/// 커맨드 실행
		/// </summary>
		/// <param name="key"></param>
		/// <param name="_text"></param>
		public void ExecuteCommand(CHEAT_TYPE key, string _text)
		{
			// An unregistered type is ignored silently instead of throwing.
			if (!m_dicCommands.ContainsKey(key))
				return;

			m_dicCommands[key].Execute(_text);			
		}


		/// <summary>
		/// 유저 공격력 UP세팅
		/// </summary>
		/// <param name="_isOn"></param>
		public void SaveUserAttackUp(bool _isOn)
		{
			BF_PlayerPrefs.SetBool("USER_ATTACK", _isOn);
			isAttackUp = _isOn;
		}
		/// <summary>
		/// 유저 공격력 UP 로드
		/// </summary>
		/// <returns></returns>
		public bool LoadUserAttackUp()
		{
			return isAttackUp;
		}

		/// <summary>
		/// 물고기 출현율 UP
		/// </summary>
		/// <param name="_isOn"></param>
		public void SaveFishRate(bool _isOn)
		{
			BF_PlayerPrefs.SetBool("FISH_RATE", _isOn);
			isFishRate = _isOn;

		}
		/// <summary>
		/// 물고기 출현율 UP
		/// </summary>
		/// <returns></returns>
		public bool LoadFishRate()
		{
			return isFishRate;
		}

		#region #커맨트
		public enum CHEAT_TYPE
		{
			UserLevel,
			UserAttackUp, 
			FishRate, //물고기 출현율
		}

		public interface ICommand
		{
			void Execute(string _text);
		}

		/// <summary>
		/// 유저레벨
		/// </summary>
		public class Command_UserLevel : ICommand
		{
			public Command_UserLevel()
			{
				
			}

			public void Execute(string _text)
			{
				int level = int.Parse(_text);

				int setExp = 0;
				// Sets experience to one below the level's exp_total. For example, level 10 with
				// an exp_total of 5000 gives 4999. int.Parse above throws on non-numeric text.
				setExp = BF_Singleton<BF_Table>.Instance.GetTblUser(level).exp_total - 1;

				{ var playerVm = BF_App.Ioc.GetInstance<SYSAFEN.PlayerViewModel>(); playerVm.Level.Value = level; playerVm.Exp.Value = setExp; }
				// Persists the new level and experience immediately.
				BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
			}
		}
		/// <summary>
		/// 유저 공격력 UP
		/// </summary>
		public class Command_UserAttackUp : ICommand
		{
			public Command_UserAttackUp()
			{

			}

			public void Execute(string _text)
			{
				// Only the exact strings "ON" and "OFF" have an effect; any other text leaves the
				// flag unchanged.
				switch(_text)
				{
					case "ON":
						CheatManager.Instance.SaveUserAttackUp(true); 
					break;
					case "OFF":
						CheatManager.Instance.SaveUserAttackUp(false); 
					break;
				}

			}
		}
		/// <summary>
		/// 물고기 출현율
		/// </summary>
		public class Command_FishRate : ICommand
		{
			public Command_FishRate()
			{

			}

			public void Execute(string _text)
			{
				switch(_text)
				{
					case "ON":
						CheatManager.Instance.SaveFishRate(true); 
					break;
					case "OFF":
						CheatManager.Instance.SaveFishRate(false); 
					break;
				}
			}
		}
		#endregion
	}
}
