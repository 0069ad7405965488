/*
 * Shows one lure slot the same way as the line slot, and also keeps a lock flag that is forwarded
 * with each tap to LureItemClickEvent. Set_info stores the flag but does not touch m_lockObj; the
 * overlay is shown or hidden only through On_LockObj and Off_LockObj.
 */
using UnityEngine;
using LORNEREX;
using GalaSoft.MvvmLight.Ioc;
using UnityEngine.UI;

namespace EVVONEX {
	public class TackleBox_LureItem : MonoBehaviour 
	{
		public TackleBox_Ui m_tackleBox_ui;
		public GameObject m_selectObj;
		public GameObject m_useObj;
		public GameObject m_lockObj;
		public Text m_lureCnt;
		int m_lureIndex;
		bool m_IsLock;

		public void Set_info(int _index, bool _isLock)
		{
			m_IsLock = _isLock;
			m_lureIndex = _index;
			transform.GetComponentInChildren<RawImage> ().texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{0}", m_lureIndex)) as Texture2D;

			PlayerViewModel playerViewModel = SimpleIoc.Default.GetInstance<PlayerViewModel>();
			// Reads with the _index argument, which equals m_lureIndex after the assignment above.
			int _count = playerViewModel.GetLureAmount(_index);
			m_lureCnt.text = _count > 0 ? _count.ToString () : string.Empty;
		}

		public void On_UseObj()
		{
			m_useObj.SetActive(true);
		}

		public void Off_UseObj()
		{
			m_useObj.SetActive(false);
		}
		
		public void On_LockObj()
		{
			m_lockObj.SetActive(true);
		}
		
		public void Off_LockObj()
		{
			m_lockObj.SetActive(false);
		}

		public void ButtonLureItemSelect()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			m_selectObj.gameObject.SetActive(true);

			// The lock flag passed here is the value from the last Set_info call.
			m_tackleBox_ui.LureItemClickEvent(m_lureIndex, m_IsLock, CallBackPrevItemClose, CallBackRefresh);
		}

		public void CallBackPrevItemClose()
		{
			Transform thisSelect = transform.Find("Lure_Item_Select_frame");
			thisSelect.gameObject.SetActive(false);
		}

		void CallBackRefresh()
		{
			PlayerViewModel playerViewModel = SimpleIoc.Default.GetInstance<PlayerViewModel>();
			int _count = playerViewModel.GetLureAmount(m_lureIndex);
			// Uses the same rule as Set_info, where a count of 0 or less leaves the label empty.
			m_lureCnt.text = _count > 0 ? _count.ToString () : string.Empty;
		}
	}
}
