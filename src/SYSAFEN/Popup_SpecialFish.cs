/*
 * Offers one of three special buffs picked at random and applies it to the current map when the
 * player confirms. Show scales the root in, chooses the index and fills the text and icon.
 * OnClickOk runs from the close button or the back key. It reads the same _buffIndex to call the
 * matching StageViewModel setter with BB_GlobalData.curMapId, then hides the popup.
 */
using DG.Tweening;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
	public class Popup_SpecialFish : ViewController
	{
		[SerializeField]
		private Text infoText;
		[SerializeField]
		private Text titleText;
		[SerializeField]
		private Button closeButton;
		[SerializeField]
		private RawImage buffImg;
		[SerializeField]
		private Transform uiRoot;
		/// <summary>
		/// Written by Show and read by OnClickOk, so Show must run first; until then it is 0, which
		/// applies the XP buff.
		/// </summary>
		private int _buffIndex;
	
		protected override void Awake()
		{
			base.Awake();
			closeButton.onClick.AddListener(OnClickOk);
		}
	
		public override void ProcessBackKey()
		{
			OnClickOk();
		}
	
		public override void Show()
		{
			base.Show();
			uiRoot.localScale = Vector3.one;
			// From() makes the tween start at 0.8 and grow back to the scale set on the previous
			// line.
			uiRoot.DOScale(0.8f, 0.15f).From().SetEase(Ease.OutQuad);
			_buffIndex = BF_Util.RandomRangeInclusive(0, 2);
			if (_buffIndex == 0)
			{
				infoText.text = string.Format("{0} + 10%", "XP");
				buffImg.texture = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_exp");
			}
			else if (_buffIndex == 1)
			{
				infoText.text = string.Format("{0} + 10%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_L"));
				buffImg.texture = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_coin");
			}
			else
			{
				infoText.text = string.Format("{0} + 10%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LuckyFishChance_L"));
				buffImg.texture = Resources.Load<Texture2D>("Texture/UI/SpecialBuff/SYSAFEN_Ingame_SpecBuff_lucky");
			}
			titleText.text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_SpecialBuff_Info");
		}
	
		private void OnClickOk()
		{
			StageViewModel stageViewModel = BF_App.Ioc.GetInstance<StageViewModel>();
			if (_buffIndex == 0)
			{
				stageViewModel.SetStageBuffExpTime(BB_GlobalData.curMapId);
			}
			else if (_buffIndex == 1)
			{
				stageViewModel.SetStageBuffCoinTime(BB_GlobalData.curMapId);
			}
			else
			{
				stageViewModel.SetStageBuffLuckyTime(BB_GlobalData.curMapId);
			}
			Hide();
		}
	}
}
