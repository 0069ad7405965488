/*
 * Shows one capsule slot in the tackle box: it loads a thumbnail by index, reads the owned count
 * from PlayerViewModel and lets the player pick the slot. The index range picks the lookup:
 * 500–599 reads attack capsules, 600–699 speed capsules and 700–799 exp capsules, and any other
 * index leaves the count label untouched. A tap shows the select frame and hands the index plus
 * two callbacks to m_TackleBox_ui, which can later hide this slot's frame or redraw its count.
 * Set_info must run first, since it is the only place m_capsuleIndex is set.
 */
using UnityEngine;
using LORNEREX;
using GalaSoft.MvvmLight.Ioc;
using UnityEngine.UI;

namespace EVVONEX {
	public class TackleBox_CapsuleItem : MonoBehaviour 
	{
		public TackleBox_Ui m_TackleBox_ui;
		public GameObject m_selectObj;
		public GameObject m_useObj;
		public Text m_capsuleCnt;
		/// <summary>
		/// Stays 0 until Set_info runs, and 0 falls in none of the ranges, so a refresh before that
		/// changes nothing.
		/// </summary>
		int m_capsuleIndex;

		public void Set_info(int _index)
		{
			PlayerViewModel playerViewModel = SimpleIoc.Default.GetInstance<PlayerViewModel> ();

			m_capsuleIndex = _index;
			transform.GetComponentInChildren<RawImage> ().texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", m_capsuleIndex)) as Texture2D;

			// For example, index 612 skips this block and takes the speed branch below.
			if(m_capsuleIndex>= 500 && m_capsuleIndex < 600)
			{
				// A null entry and a zero count both leave the label empty.
				if(playerViewModel.GetItemAttackCapsule(m_capsuleIndex) != null && playerViewModel.GetItemAttackCapsule(m_capsuleIndex).itemCount!=0)
				{
					m_capsuleCnt.text = playerViewModel.GetItemAttackCapsule(m_capsuleIndex).itemCount.ToString();
				}
				else
				{
					m_capsuleCnt.text = string.Empty;
				}
			}
			
			if(m_capsuleIndex >= 600 && m_capsuleIndex < 700)
			{
				if(playerViewModel.GetItemSpeedCapsule(m_capsuleIndex) != null && playerViewModel.GetItemSpeedCapsule(m_capsuleIndex).itemCount!=0)
				{
					m_capsuleCnt.text = playerViewModel.GetItemSpeedCapsule(m_capsuleIndex).itemCount.ToString();
				}
				else
				{
					m_capsuleCnt.text = string.Empty;
				}
			}
			
			if(m_capsuleIndex >= 700 && m_capsuleIndex < 800)
			{
				if(playerViewModel.GetItemExpCapsule(m_capsuleIndex) != null && playerViewModel.GetItemExpCapsule(m_capsuleIndex).itemCount!=0)
				{
					m_capsuleCnt.text = playerViewModel.GetItemExpCapsule(m_capsuleIndex).itemCount.ToString();
				}
				else
				{
					m_capsuleCnt.text = string.Empty;
				}
			}
		}

		public void On_UseObj()
		{
			m_useObj.gameObject.SetActive(true);
		}

		public void Off_UseObj()
		{
			m_useObj.gameObject.SetActive(false);
		}

		public void ButtonCapsuleItemSelect()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			m_selectObj.gameObject.SetActive(true);

			// Runs after the select frame is shown, and passes CallBackPrevItemClose so the ui can
			// hide this slot's frame later.
			m_TackleBox_ui.CapsuleItemClickEvent(m_capsuleIndex, CallBackPrevItemClose, CallBackRefresh);
		}

		public void CallBackPrevItemClose()
		{
			// The child must carry exactly this name, because if Find returns null the next line
			// throws.
			Transform thisSelect = transform.Find("Capsule_Item_Select_frame");
			thisSelect.gameObject.SetActive(false);
		}

		public void CallBackRefresh()
		{
			PlayerViewModel playerViewModel = SimpleIoc.Default.GetInstance<PlayerViewModel>();

			if(m_capsuleIndex>= 500 && m_capsuleIndex < 600)
			{
				// A missing entry shows an empty label as in Set_info. A zero count shows as "0" here.
				m_capsuleCnt.text = playerViewModel.GetItemAttackCapsule(m_capsuleIndex) != null ? playerViewModel.GetItemAttackCapsule(m_capsuleIndex).itemCount.ToString() : string.Empty;
			}
			
			if(m_capsuleIndex >= 600 && m_capsuleIndex < 700)
			{
				m_capsuleCnt.text = playerViewModel.GetItemSpeedCapsule(m_capsuleIndex) != null ? playerViewModel.GetItemSpeedCapsule(m_capsuleIndex).itemCount.ToString() : string.Empty;
			}
			
			if(m_capsuleIndex >= 700 && m_capsuleIndex < 800)
			{
				m_capsuleCnt.text = playerViewModel.GetItemExpCapsule(m_capsuleIndex) != null ? playerViewModel.GetItemExpCapsule(m_capsuleIndex).itemCount.ToString() : string.Empty;
			}
		}

	}
}
