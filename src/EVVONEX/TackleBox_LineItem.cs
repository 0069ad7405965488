/*
 * Shows one fishing line slot in the tackle box, with a thumbnail and the owned count from
 * GetLineAmount. A tap is forwarded to m_TackleBox_ui along with callbacks that hide the select
 * frame and redraw the count.
 */
using UnityEngine;
using LORNEREX;
using GalaSoft.MvvmLight.Ioc;
using UnityEngine.UI;

namespace EVVONEX 
{
	public class TackleBox_LineItem : MonoBehaviour 
	{
		public TackleBox_Ui m_TackleBox_ui;
		public GameObject m_selectObj;
		public GameObject m_useObj;
		public Text m_lineCnt;
		int m_lineIndex;

		public void Set_info(int _index)
		{
			m_lineIndex = _index;
			// The thumbnail path is built from the index, e.g. index 3 loads
			// "SYSAFEN_item_Line_thum3". A missing asset leaves the texture null.
			transform.GetComponentInChildren<RawImage> ().texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_Line_thum{0}", m_lineIndex)) as Texture2D;

			PlayerViewModel playerViewModel = SimpleIoc.Default.GetInstance<PlayerViewModel> ();
			int _count = playerViewModel.GetLineAmount(m_lineIndex);
			// Counts of zero or below show an empty label, so 0 and -1 both blank it while 4 shows
			// "4".
			m_lineCnt.text = _count > 0 ? _count.ToString () : string.Empty;
		}
		
		public void On_UseObj()
		{
			m_useObj.gameObject.SetActive (true);
		}
		
		public void Off_UseObj()
		{
			m_useObj.gameObject.SetActive (false);
		}

		public void ButtonLineItemSelect()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			m_selectObj.gameObject.SetActive(true);

			m_TackleBox_ui.LineItemClickEvent (m_lineIndex, CallBackPrevItemClose, CallBackRefresh);
		}

		public void CallBackPrevItemClose()
		{
			// Looks the frame up by child name, so renaming that child makes Find return null and
			// the next line throw.
			Transform thisSelect = transform.Find("Line_Item_Select_frame");
			thisSelect.gameObject.SetActive(false);
		}

		/// <summary>
		/// This is private, so it is reached only through the delegate handed over in
		/// ButtonLineItemSelect.
		/// </summary>
		void CallBackRefresh()
		{
			PlayerViewModel playerViewModel = SimpleIoc.Default.GetInstance<PlayerViewModel>();
			int _count = playerViewModel.GetLineAmount(m_lineIndex);
			m_lineCnt.text = _count > 0 ? _count.ToString () : string.Empty;
		}
	}
}
