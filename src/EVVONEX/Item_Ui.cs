using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using static BaseFrame.BF_Enum;

namespace BaseFrame
{
	public class Item_Ui : IBaseUi
	{
		
		///<summary>
		///< 아이템 종류를 구분 하기 위한 변수
		/// </summary>
		private enum eListType
		{
			All,
			Rod,
			Reel,
			Lure,
			Line,
		}

		private eListType listType;

		public LoopVerticalScrollRect scroll;

		private Dictionary<int, tbl_item> tblItem;

		public List<tbl_item> listItem;

		private void Awake()
		{
			InitInternalLabel();
		}

		/// <summary>
		/// 아이템 리스트 UI가 활성화 될때
		/// 전체 아이템 리스트를 활성화 시켜준다.
		/// </summary>
		private void OnEnable()
		{
			// listItem is null before Start runs on first enable, so filtering is skipped then;
			// Start fills the list itself.
			if( listItem != null )
			{
				BtnSetListType( 0 );
			}

			SetUiBg();
		}

		/// <summary>
		/// UI의 3D 월드상의 좌표를 정해진 사이즈 만큼 스크롤 크기 변경해줌.
		/// </summary>
		private void Start()
		{
			BF_UiManager.Instance.ExtendScreenFullSize(gameObject);

			SetUiBg();

			listType	= eListType.All;
			tblItem		= BF_Table.Instance.GetTblItem();
			listItem	= new List<tbl_item>();
			SetData();	
			scroll.RefillCells();
		}

		/// <summary>
		/// 배경 이미지 변경
		/// </summary>
		private void SetUiBg()
		{
			BF_UiManager.Instance.SetUiBg(true, "Texture/1_Test/velviria/texture/a2");
		}

		/// <summary>
		/// 데이터가 활성화 될때 ListItem 에 item을 다시 담는다.
		/// </summary>
		private void SetData() 
		{
			DictionaryToList();
		}

		/// <summary>
		/// item을 리스트형으로 변경
		/// </summary>
		public void DictionaryToList()
		{
			listItem.Clear();
			if( listType == eListType.All )
			{
				foreach( tbl_item item in tblItem.Values )
				{
					listItem.Add( item );
				}
			}
			else
			{
				foreach( tbl_item item in tblItem.Values )
				{
					// The filter relies on item.type matching the enum order, so Rod=1, Reel=2,
					// Lure=3 and Line=4. Reordering the enum changes the filtering.
					if( item.type == (int)listType )
					{
						listItem.Add( item );
					}
				}	
			}

			// The scroll's cell count must match listItem, because cells index into it directly.
			scroll.totalCount = listItem.Count;

			BF_App.DebugLog( "[Item_Ui] DictionaryToList listItem.Count: "+ listItem.Count );
			for( int i=0; i<listItem.Count; i++ )
			{
				BF_App.DebugLog( "listItem["+ i +"].index: "+ listItem[i].index );
			}
		}

		/// <summary>
		/// 버튼 이벤트 처리
		/// </summary>
		#region [Button Action]
		/// <summary>
		/// 뒤로 가기 처리
		/// </summary>
		public void BtnBack()
		{
			BF_App.DebugLog("BtnBack");
		}

		/// <summary>
		/// 팝업 처리 
		/// </summary>
		public void BtnPopup_btn()
		{
			string content = BF_Localization.Instance.GetText("Popup_Test_Info", eTextCategory.Popup);
			BF_PopupManager.Instance.Open(ePopupType.ButtonType0, content, string.Empty);
		}

		/// <summary>
		/// 아이템의 필터링 타입을 처리 해준다.
		/// </summary>
		/// <param name="_type">_type.</param>
		public void BtnSetListType( int _type )
		{ 
			// The int comes from button bindings. 0 means All, and values outside the enum match
			// no items.
			listType = (eListType)_type;
			SetData();
			// The cells are refilled after the list is rebuilt, so visible cells don't keep stale
			// indexes.
			scroll.RefillCells();
		}

		/// <summary>
		/// 스크롤 아이템메뉴 이벤트 처리
		/// </summary>
		public void BtnBuyFromUnit( int _value )
		{
			// The tier field is shown as the price. _value is the cell index into the current
			// filtered list.
			BF_App.DebugLog( "[Item_Ui] BtnBuyFromUnit _value: "+ _value + " name: "+ BF_TableExtend.GetName(listItem[_value]) +" price: "+ listItem[_value].tier );  

			string content = BF_TableExtend.GetName(listItem[_value]) +" 구매완료(Gold "+ listItem[_value].tier +")";
			BF_PopupManager.Instance.Open(ePopupType.ButtonType1, content, string.Empty);
		}
		#endregion
	}
}
