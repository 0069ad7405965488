/*
 * A test screen for in-app purchases. Open checks whether billing is connected. If not, it starts
 * InitBilling, whose DidConnected callback fetches the product list, fills the item labels and
 * toggles the buttons; otherwise it does that work at once. A purchase stores the chosen index so
 * that DidPurchaseSuccess can credit gold for that item and show a popup. The gold total lives
 * only in this object's field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using static BaseFrame.BF_Enum;


namespace BaseFrame
{
	/// <summary>
	/// 결제 기능 테스트
	/// </summary>
	public class PlatformExample_Billing : IBaseUi
	{
		/// <summary>
		/// Mirrors the billing connection: SetBtnPurchase enables the init button only when this is
		/// false, and the item buttons only when it is true.
		/// </summary>
		private bool bInit;
		private const int itemCount = 3;
		/// <summary>
		/// Set by BtnPurchase and read by DidPurchaseSuccess, which takes no parameters, to pick
		/// the reward.
		/// </summary>
		private int purchaseIndex;
		private int gold;

		private List<UM_InAppProduct> InAppProducts;

		void Awake()
		{
			InitInternalButton();
			InitInternalLabel();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}


		// 뒤로가기 버튼 리스너 등록
		public void Open()
		{

			// 뒤로가기 버튼 리스너 등록
			UiNavigation.Instance.RegisterBackEvent(BtnBack);
			this.gameObject.SetActive(true);

			bInit = BF_Platform.Instance.IsConnectedBilling();
			if(bInit == false)
			{
				BtnInit();
			}
			else
			{
				InAppProducts = BF_Platform.Instance.GetInAppProducts();
				SetPurchaseInfo();
				SetBtnPurchase();
			}

			SetInfo("Init");
			SetGoldInfo();
		}

		private void SetGoldInfo()
		{
			this.Labels["Text_Gold"].text = string.Format("골드: {0}", gold);
		}

		private void SetPurchaseInfo()
		{
			Debug.Log("[PlatformExample_Billing] SetPurchaseInfo InAppProducts.Count: " + InAppProducts.Count);

			// Loops over the returned product count, not itemCount, so each returned index needs
			// its own name, gold and price labels.
			for(int i = 0; i < InAppProducts.Count; ++i)
			{
				this.Labels["Text_ItemName_" + i].text = InAppProducts[i].Title;
				// The reward label is (index + 1) * 1000, matching DidPurchaseSuccess: item 2
				// shows 3000 gold.
				this.Labels["Text_ItemGetGold_" + i].text = string.Format("골드 {0}개", (i + 1) * 1000);
				this.Labels["Text_ItemPrice_" + i].text = InAppProducts[i].LocalizedPrice;

				Debug.Log("[PlatformExample_Billing] SetPurchaseInfo InAppProducts[" + i + "]"
					+ " id: " + InAppProducts[i].id
					+ " AndroidId: " + InAppProducts[i].AndroidId
					+ " ActualPrice: " + InAppProducts[i].ActualPrice
					+ " ActualPriceValue: " + InAppProducts[i].ActualPriceValue
					+ " LocalizedPrice: " + InAppProducts[i].LocalizedPrice
					+ " PriceAmountMicros: " + InAppProducts[i].PriceAmountMicros
					+ " PriceTier: " + InAppProducts[i].PriceTier
					+ " DisplayName: " + InAppProducts[i].DisplayName
					+ " CurrencyCode: " + InAppProducts[i].CurrencyCode
					+ " Description: " + InAppProducts[i].Description
				);
			}
		}

		private void SetBtnPurchase()
		{
			this.Buttons["Button_Init"].interactable = !bInit;

			// Uses the fixed itemCount of 3 rather than the number of products returned.
			for(int i = 0; i < itemCount; ++i)
			{
				this.Buttons["Button_Item" + i].interactable = bInit;
			}
		}

		private void SetInfo(string _info)
		{
			Debug.Log(_info);
			this.Labels["Text_Status"].text = _info;
		}


		//'뒤로가기' 버튼 리스너
		public void BtnBack()
		{
			Debug.Log("BtnBack");

			// 뒤로가기 버튼 리스너 해제
			UiNavigation.Instance.UnregisterBackEvent(BtnBack);

			this.gameObject.SetActive(false);
		}

		public void BtnInit()
		{
			SetInfo("[PlatformExample_Billing] BtnInit");

			BF_Platform.Instance.InitBilling(DidConnected);
		}

		private void DidConnected(bool _isConnected)
		{
			SetInfo("[PlatformExample_Billing] DidConnected _isConnected: " + _isConnected);

			bInit = _isConnected;
			
			// Fetched even when _isConnected is false; the label fill and button toggle run either
			// way.
			InAppProducts = BF_Platform.Instance.GetInAppProducts();

			SetPurchaseInfo();
			SetBtnPurchase();
		}

		public void BtnPurchase(int _itemIndex)
		{
			purchaseIndex = _itemIndex;
			string productID = InAppProducts[_itemIndex].id;
			SetInfo("[PlatformExample_Billing] BtnPurchase _itemIndex: " + _itemIndex + " productID: " + productID);
			BF_Platform.Instance.Purchase(productID, DidPurchaseSuccess);
		}

		private void DidPurchaseSuccess()
		{
			// The reward comes from the stored index: index 0 gives 1000 and index 2 gives 3000,
			// added to the running total.
			int buyGold = (purchaseIndex + 1) * 1000;
			gold += buyGold;
			SetGoldInfo();
			Debug.Log("[PlatformExample_Billing] DidPurchaseSuccess isConnected: " + BF_Platform.Instance.IsConnectedBilling());

			BF_PopupManager.Instance.Open(ePopupType.ButtonType1, "골드 " + buyGold + " 충전 완료", "알림", null);
		}


	}

}
