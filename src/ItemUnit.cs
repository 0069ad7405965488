using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

public class ItemUnit : MonoBehaviour {

	[SerializeField]
	Image icon;

	[SerializeField]
	Text textName;
	
	[SerializeField]
	Text textPrice;


	private Item_Ui	itemUi;
	private int		count;

	/// <summary>
	/// LoopVerticalScrollRect 에서 호출되는 함수
	/// </summary>
	/// <param name="_count">_count.</param>
	void ScrollCellIndex( int _count )
	{
		// Item_Ui is looked up lazily from the current navigation UI (else the list holding this cell) on the first cell bind.
		if( itemUi == null )
		{
			itemUi = BF_Singleton_MonoBehaviour<UiNavigation>.Instance.GetCurrentBaseUi<Item_Ui>() ?? GetComponentInParent<Item_Ui>();
		}

		// The index is stored so BtnBuy buys whatever item this recycled cell currently shows.
		count = _count;
		textName.text = BF_TableExtend.GetName( itemUi.listItem[ count ] );
		textPrice.text = itemUi.listItem[ count ].tier.ToString();
	}

	/// <summary>
	/// 구매 버튼 처리하기
	/// </summary>
	public void BtnBuy()
	{
		itemUi.BtnBuyFromUnit( count );
	}
}
