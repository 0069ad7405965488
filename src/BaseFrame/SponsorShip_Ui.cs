/*
 * Drives a sponsorship screen made of a top-level category list and eight category lists (cap,
 * sunglasses, shirt front, shirt back, arm, pants front, pants back, boat). Each category list
 * holds one slot per sponsor table row whose key falls in that category's hundred-wide key range.
 * Opening a category hides the top list, resets the category's content position, creates or
 * refreshes its slots, records the category name as the current URI and registers a back handler.
 * That back handler hides the category and shows the top list again, and OpenUri turns a category
 * name back into the same list. A purchase takes two steps that share state: PurchaseSponsorItem
 * stores the item, category and price type and opens a confirm popup, and the popup's callback
 * spends gold or diamonds, adds the item, refreshes that category's slots and saves local player
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG;
using UniRx;
using SYSAFEN;
using BaseFrame;

namespace BaseFrame
{
	/// <summary>
	/// Screen controller built on IBaseUi. It finds its nodes by name through RectTransforms, with
	/// keys such as "SponsorShip_cap_List" and "SponsorShip_cap_Content". Renaming a node in the
	/// hierarchy means changing the matching string here as well.
	/// </summary>
	public class SponsorShip_Ui : IBaseUi
	{
		/// <summary>
		/// The middle part of the content key that the Set_Sponsor_* methods build with
		/// "SponsorShip_{0}_Content". "cap" gives "SponsorShip_cap_Content", which must be the same
		/// node that Open_SponCapList resets by its literal name.
		/// </summary>
		private const string CAP = "cap";
		/// <summary>
		/// Gives "SponsorShip_sunglass_Content". The thumbnail folder is spelled "sunglasses", but
		/// the content key uses this singular form.
		/// </summary>
		private const string SUNGLASS = "sunglass";
		/// <summary>
		/// The three shirt constants give "SponsorShip_shirt_front_Content",
		/// "SponsorShip_shirt_back_Content" and "SponsorShip_shirt_arm_Content". The values use
		/// "shirt", and the thumbnail folders for these categories use "top".
		/// </summary>
		private const string TSHIRT_FRONT = "shirt_front";
		private const string TSHIRT_BACK = "shirt_back";
		private const string TSHIRT_ARM = "shirt_arm";
		/// <summary>
		/// The two pants constants give "SponsorShip_pants_front_Content" and
		/// "SponsorShip_pants_back_Content". Their thumbnails come from folders named "bottom".
		/// </summary>
		private const string PANTS_FRONT = "pants_front";
		private const string PANTS_BACK = "pants_back";
		/// <summary>
		/// Gives "SponsorShip_boat_Content". Both the content key and the thumbnail folder for
		/// boats use "boat".
		/// </summary>
		private const string BOAT = "boat";
		/// <summary>
		/// The category of the item in the current purchase. PurchaseSponsorItem sets it, and
		/// CallbackSponsorItemPurchaseCompleted reads it to choose which list to refresh and which
		/// retention event to send.
		/// </summary>
		private BF_Enum.eSponsorType m_currentSponType;
		/// <summary>
		/// The price type of the current purchase. It decides gold versus diamonds in
		/// IsCheckBuy_SponsorItem, which notice the failure path shows, and which shop tab
		/// CallBackPurchaseShop opens.
		/// </summary>
		private BF_Enum.ePriceType m_currentPurchaseType;
		/// <summary>
		/// The help buttons, one for the top list and one per category. Awake attaches each to its
		/// ButtonQuestionMark_* handler.
		/// </summary>
		[SerializeField] private Button _questionList;
		[SerializeField] private Button _questionCap;
		[SerializeField] private Button _questionSunglass;
		[SerializeField] private Button _questionTshirtF;
		[SerializeField] private Button _questionTshirtB;
		[SerializeField] private Button _questionArm;
		[SerializeField] private Button _questionPantsF;
		[SerializeField] private Button _questionPantsB;
		[SerializeField] private Button _questionBoat;
		/// <summary>
		/// The table key of the item being bought. It is stored before the confirm popup opens
		/// because the completion callback takes no arguments and reads the key from here.
		/// </summary>
		private int m_currentSponItemIndex;
		/// <summary>
		/// The slot template that CreateSponsorObj clones under a category's content node. It must
		/// carry a SponsorShip_SetItemInfo component, because both slot methods call GetComponent
		/// for it and use the result right away.
		/// </summary>
		public GameObject m_sponItemPrefeb;
		public GameObject m_slidePopupObj;
		/// <summary>
		/// Set in OnSpawned. IsCheckBuy_SponsorItem reads gold and diamonds through it and
		/// subtracts from them, so OnSpawned must run before any purchase is checked.
		/// </summary>
		PlayerViewModel _playerVm;
		/// <summary>
		/// Set in OnSpawned and used to add a bought item. IsCheckHaveItem does not read this field
		/// and resolves the inventory view model again on each call.
		/// </summary>
		InventoryViewModel _inventoryVm;


	    /// <summary>
	    /// Unity calls Awake once per component instance, so each listener below is added once even
	    /// when the screen is shown again. The five Init calls run before any listener is attached.
	    /// </summary>
	    private void Awake()
	    {
			InitInternalRectTransforms();
			InitInternalButton();
			InitInternalLabel();
			InitInternalSprite();
			InitInternalTexture ();
			// The top-list help button maps to Sponsor1, and the category buttons map to Sponsor2
			// through Sponsor8 in the order cap, sunglasses, shirt front, shirt back, arm, pants
			// and boat. Both pants buttons use Sponsor7.
			_questionList.onClick.AddListener (ButtonQuestionMark_List);
			_questionCap.onClick.AddListener (ButtonQuestionMark_Cap);
			_questionSunglass.onClick.AddListener (ButtonQuestionMark_Sunglass);
			_questionTshirtF.onClick.AddListener (ButtonQuestionMark_TshirtF);
			_questionTshirtB.onClick.AddListener (ButtonQuestionMark_TshirtB);
			_questionArm.onClick.AddListener (ButtonQuestionMark_Arm);
			_questionPantsF.onClick.AddListener (ButtonQuestionMark_PantsF);
			_questionPantsB.onClick.AddListener (ButtonQuestionMark_PantsB);
			_questionBoat.onClick.AddListener (ButtonQuestionMark_Boat);
		}

		/// <summary>
		/// Resolves both view models from the container and resets visibility. The top list is
		/// shown and all eight category lists are hidden, so the screen starts on the overview
		/// whatever was open before.
		/// </summary>
		void OnSpawned()
		{
			_playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
			_inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();

			// Only the top list is switched on here. The eight SetActive(false) calls below cover
			// every category that has an Open_* method.
			RectTransforms["SponsorShip_Sponsor_List"].gameObject.SetActive (true);
			RectTransforms["SponsorShip_cap_List"].gameObject.SetActive (false);
			RectTransforms["SponsorShip_sunglass_List"].gameObject.SetActive (false);
			RectTransforms["SponsorShip_shirt_front_List"].gameObject.SetActive (false);
			RectTransforms["SponsorShip_shirt_back_List"].gameObject.SetActive (false);
			RectTransforms["SponsorShip_shirt_arm_List"].gameObject.SetActive (false);
			RectTransforms["SponsorShip_pants_front_List"].gameObject.SetActive (false);
			RectTransforms["SponsorShip_pants_back_List"].gameObject.SetActive (false);
			RectTransforms["SponsorShip_boat_List"].gameObject.SetActive (false);
		}

		//===============SYSAFEN_Function============================================
		void Open_SponsorList()
		{
			// Shows the top list again. Every Close_* category method calls this as its last step,
			// so leaving a category returns here.
			RectTransforms["SponsorShip_Sponsor_List"].gameObject.SetActive (true);
		}
		/// <summary>
		/// Only hides the top list and leaves back handlers as they are. The Button_* methods
		/// unregister it themselves before they call it.
		/// </summary>
		void Close_SponsorList()
		{
			RectTransforms["SponsorShip_Sponsor_List"].gameObject.SetActive (false);
		}

		/// <summary>
		/// Opens a category directly from a string. The string must be an eSponsorType member name.
		/// The strings written by SetUriInCurrentGameUi in the Open_* methods ("Cap", "Sunglasses",
		/// "TShirtFront", "TShirtBack", "Arm", "PantsFront", "PantsBack", "Boat") are all such
		/// names, so "PantsBack", for example, parses to PantsBack and opens the back-pants list.
		/// </summary>
		public override void OpenUri(string uri, List<object> parameters)
		{
			// Enum.Parse without the ignore-case flag is case-sensitive. It throws on a null or
			// unknown name such as "cap", and in that case nothing below runs. A numeric string
			// such as "3" parses to that underlying value.
			BF_Enum.eSponsorType type = (BF_Enum.eSponsorType)System.Enum.Parse(typeof(BF_Enum.eSponsorType), uri);
			// Only the eight listed members open a list. For any other value the switch does
			// nothing and execution goes on to Close_SponsorList.
			switch (type)
			{
			case BF_Enum.eSponsorType.Cap:
				{
					Open_SponCapList ();				break;
				}
			case BF_Enum.eSponsorType.PantsFront:
				{
					Open_SponPants_FrontList ();				break;
				}
			case BF_Enum.eSponsorType.PantsBack:
				{
					Open_SponPants_BackList ();				break;
				}
			case BF_Enum.eSponsorType.Boat:
				{
					Open_SponBoatList ();				break;
				}
			case BF_Enum.eSponsorType.Sunglasses:
				{
					Open_SponSunglassList ();				break;
				}
			case BF_Enum.eSponsorType.TShirtFront:
				{
					Open_SponShirt_FrontList ();				break;
				}
			case BF_Enum.eSponsorType.TShirtBack:
				{
					Open_SponShirt_BackList ();					break;
				}
			case BF_Enum.eSponsorType.Arm:
				{
					Open_SponShirt_ArmList ();				break;
				}
			}
			// The top list is hidden after the chosen category has opened. Unlike the Button_*
			// path, this path removes no back handler.
			Close_SponsorList ();
		}

		/// <summary>
		/// Tap handler for the cap entry in the top list. It plays the tap sound, removes
		/// Close_SponsorList from the back handlers, hides the top list and opens the cap list.
		/// Opening the cap list registers Close_SponCapList as the new back action. The other seven
		/// Button_* methods take the same four steps for their own category.
		/// </summary>
		public void Button_SponCapList()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			// Removed before the category opens, so the only back action the category adds is its
			// own Close_* method.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
			Close_SponsorList ();
			// Opening comes last, after the top list is hidden, so the back handler the category
			// registers is the most recent change.
			Open_SponCapList ();
		}

		/// <summary>
		/// Same four steps as Button_SponCapList, ending in the sunglasses list.
		/// </summary>
		public void Button_SponSunglassList()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
			Close_SponsorList ();
			Open_SponSunglassList ();
		}

		/// <summary>
		/// Same four steps, ending in the shirt-front list.
		/// </summary>
		public void Button_SponShirt_FrontList()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
			Close_SponsorList ();
			Open_SponShirt_FrontList ();
		}

		/// <summary>
		/// Same four steps, ending in the shirt-back list.
		/// </summary>
		public void Button_SponShirt_BackList()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
			Close_SponsorList ();
			Open_SponShirt_BackList ();
		}

		/// <summary>
		/// Same four steps, ending in the arm list.
		/// </summary>
		public void Button_SponShirt_ArmList()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
			Close_SponsorList ();
			Open_SponShirt_ArmList ();
		}

		/// <summary>
		/// Same four steps, ending in the pants-front list.
		/// </summary>
		public void Button_SponPants_FrontList()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
			Close_SponsorList ();
			Open_SponPants_FrontList ();
		}

		/// <summary>
		/// Same four steps, ending in the pants-back list.
		/// </summary>
		public void Button_SponPants_BackList()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
			Close_SponsorList ();
			Open_SponPants_BackList ();
		}

		/// <summary>
		/// Same four steps, ending in the boat list.
		/// </summary>
		public void Button_SponBoatList()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
			Close_SponsorList ();
			Open_SponBoatList ();
		}

		/// <summary>
		/// Pushes the "Questionmark_Ui" content popup and passes the enum member name as its
		/// parameter; Sponsor3, for example, becomes the string "Sponsor3". The popup is then
		/// shown.
		/// </summary>
		void OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents mark)
		{
			// PushContentPopup is called statically with the popup name and returns the typed
			// popup component. Show is called on that return value with no null check.
			QuestuonMark_Ui questionmark = UiNavigation.PushContentPopup<QuestuonMark_Ui>("Questionmark_Ui", mark.ToString());
			questionmark.Show ();
		}

		/// <summary>
		/// Help for the top list, using content Sponsor1.
		/// </summary>
		public void ButtonQuestionMark_List()
		{
			OpenQuestionMark (QuestuonMark_Ui.QuestionMark_Contents.Sponsor1);
		}

		/// <summary>
		/// Help for the cap list (Sponsor2).
		/// </summary>
		public void ButtonQuestionMark_Cap()
		{
			OpenQuestionMark (QuestuonMark_Ui.QuestionMark_Contents.Sponsor2);
		}

		/// <summary>
		/// Help for the sunglasses list (Sponsor3).
		/// </summary>
		public void ButtonQuestionMark_Sunglass()
		{
			OpenQuestionMark (QuestuonMark_Ui.QuestionMark_Contents.Sponsor3);
		}

		/// <summary>
		/// Help for the shirt-front list (Sponsor4).
		/// </summary>
		public void ButtonQuestionMark_TshirtF()
		{
			OpenQuestionMark (QuestuonMark_Ui.QuestionMark_Contents.Sponsor4);
		}

		/// <summary>
		/// Help for the shirt-back list (Sponsor5).
		/// </summary>
		public void ButtonQuestionMark_TshirtB()
		{
			OpenQuestionMark (QuestuonMark_Ui.QuestionMark_Contents.Sponsor5);
		}

		/// <summary>
		/// Help for the arm list (Sponsor6).
		/// </summary>
		public void ButtonQuestionMark_Arm()
		{
			OpenQuestionMark (QuestuonMark_Ui.QuestionMark_Contents.Sponsor6);
		}

		/// <summary>
		/// Help for the pants-front list (Sponsor7).
		/// </summary>
		public void ButtonQuestionMark_PantsF()
		{
			OpenQuestionMark (QuestuonMark_Ui.QuestionMark_Contents.Sponsor7);
		}

		/// <summary>
		/// Uses the same Sponsor7 content as the pants-front button, so both pants lists show the
		/// same help.
		/// </summary>
		public void ButtonQuestionMark_PantsB()
		{
			OpenQuestionMark (QuestuonMark_Ui.QuestionMark_Contents.Sponsor7);
		}

		/// <summary>
		/// Help for the boat list (Sponsor8).
		/// </summary>
		public void ButtonQuestionMark_Boat()
		{
			OpenQuestionMark (QuestuonMark_Ui.QuestionMark_Contents.Sponsor8);
		}

		//===============Cap_Function============================================
		void Open_SponCapList()
		{
			// All eight Open_* methods follow the same steps in this order. They show the list,
			// reset its content position, create or refresh slots from the table, record the URI,
			// and register the matching Close_* method as the back action.
			RectTransforms["SponsorShip_cap_List"].gameObject.SetActive (true);
			// A Vector3 is assigned to anchoredPosition, which is a Vector2, so the implicit
			// conversion drops z. Resetting on every open means the content starts at its origin
			// again even if it was moved while open earlier.
			RectTransforms["SponsorShip_cap_Content"].anchoredPosition = new Vector3 (0, 0, 0); //위치초기화
			// Passing CAP builds the content key "SponsorShip_cap_Content", the same node reset on
			// the line above. Slots for cap keys 801 to 899 are created or refreshed there.
			Set_Sponsor_CapItem(CAP, BF_Enum.eSponsorType.Cap);
			// "Cap" is also the eSponsorType member name, so OpenUri can parse this value back
			// into the cap list.
			UiNavigation.SetUriInCurrentGameUi("Cap");
			// Paired with the unregister call in Close_SponCapList: each open adds this handler
			// and each close removes it.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponCapList);
		}
		/// <summary>
		/// Undoes Open_SponCapList. It hides the list, removes its back handler and shows the top
		/// list. It does not register Close_SponsorList again.
		/// </summary>
		public void Close_SponCapList()
		{
			RectTransforms["SponsorShip_cap_List"].gameObject.SetActive (false);
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponCapList);
			Open_SponsorList ();
		}
		//===============Sunglass_Function============================================
		void Open_SponSunglassList()
		{
			// Same opening steps as the cap list, for the sunglasses nodes.
			RectTransforms["SponsorShip_sunglass_List"].gameObject.SetActive (true);
			// Resets the sunglasses content node. SUNGLASS builds the same
			// "SponsorShip_sunglass_Content" key on the next line.
			RectTransforms["SponsorShip_sunglass_Content"].anchoredPosition = new Vector3 (0, 0, 0); //위치초기화
			// Creates or refreshes slots for keys 901 to 999.
			Set_Sponsor_SunglassItem(SUNGLASS, BF_Enum.eSponsorType.Sunglasses);
			// "Sunglasses" is the member name, which differs from the "sunglass" used in node
			// keys. OpenUri parses this value, not the node key.
			UiNavigation.SetUriInCurrentGameUi("Sunglasses");
			// Removed again by Close_SponSunglassList.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponSunglassList);
		}
		/// <summary>
		/// Hides the sunglasses list, removes its back handler and returns to the top list.
		/// </summary>
		public void Close_SponSunglassList()
		{
			RectTransforms["SponsorShip_sunglass_List"].gameObject.SetActive (false);
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponSunglassList);
			Open_SponsorList ();
		}
		//===============Shirt_Function============================================
		void Open_SponShirt_FrontList()
		{
			// Same opening steps, for the shirt-front nodes.
			RectTransforms["SponsorShip_shirt_front_List"].gameObject.SetActive (true);
			RectTransforms["SponsorShip_shirt_front_Content"].anchoredPosition = new Vector3 (0, 0, 0); //위치초기화
			// Creates or refreshes slots for keys 1001 to 1099 under
			// "SponsorShip_shirt_front_Content".
			Set_Sponsor_Shirt_FrontItem(TSHIRT_FRONT, BF_Enum.eSponsorType.TShirtFront);
			// "TShirtFront" matches the enum member, so OpenUri can reopen this list from it.
			UiNavigation.SetUriInCurrentGameUi("TShirtFront");
			// Removed again by Close_SponShirt_FrontList.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponShirt_FrontList);
		}
		/// <summary>
		/// Hides the shirt-front list, removes its back handler and shows the top list.
		/// </summary>
		public void Close_SponShirt_FrontList()
		{
			RectTransforms["SponsorShip_shirt_front_List"].gameObject.SetActive (false);
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponShirt_FrontList);
			Open_SponsorList ();
		}
		void Open_SponShirt_BackList()
		{
			// Same opening steps, for the shirt-back nodes.
			RectTransforms["SponsorShip_shirt_back_List"].gameObject.SetActive (true);
			RectTransforms["SponsorShip_shirt_back_Content"].anchoredPosition = new Vector3 (0, 0, 0); //위치초기화
			// Creates or refreshes slots for keys 1101 to 1199 under
			// "SponsorShip_shirt_back_Content".
			Set_Sponsor_Shirt_BackItem(TSHIRT_BACK, BF_Enum.eSponsorType.TShirtBack);
			// "TShirtBack" matches the enum member parsed by OpenUri.
			UiNavigation.SetUriInCurrentGameUi("TShirtBack");
			// Removed again by Close_SponShirt_BackList.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponShirt_BackList);
		}
		/// <summary>
		/// Hides the shirt-back list, removes its back handler and shows the top list.
		/// </summary>
		public void Close_SponShirt_BackList()
		{
			RectTransforms["SponsorShip_shirt_back_List"].gameObject.SetActive (false);
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponShirt_BackList);
			Open_SponsorList ();
		}
		void Open_SponShirt_ArmList()
		{
			// Same opening steps, for the arm nodes. The node names use "shirt_arm", while the
			// category and the URI use "Arm".
			RectTransforms["SponsorShip_shirt_arm_List"].gameObject.SetActive (true);
			RectTransforms["SponsorShip_shirt_arm_Content"].anchoredPosition = new Vector3 (0, 0, 0); //위치초기화
			// Creates or refreshes slots for keys 1201 to 1299 under
			// "SponsorShip_shirt_arm_Content".
			Set_Sponsor_Shirt_ArmItem(TSHIRT_ARM, BF_Enum.eSponsorType.Arm);
			// "Arm" matches the enum member parsed by OpenUri.
			UiNavigation.SetUriInCurrentGameUi("Arm");
			// Removed again by Close_SponShirt_ArmList.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponShirt_ArmList);
		}
		/// <summary>
		/// Hides the arm list, removes its back handler and shows the top list.
		/// </summary>
		public void Close_SponShirt_ArmList()
		{
			RectTransforms["SponsorShip_shirt_arm_List"].gameObject.SetActive (false);
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponShirt_ArmList);
			Open_SponsorList ();
		}
		//===============Pants_Function============================================
		void Open_SponPants_FrontList()
		{
			// Same opening steps, for the pants-front nodes.
			RectTransforms["SponsorShip_pants_front_List"].gameObject.SetActive (true);
			RectTransforms["SponsorShip_pants_front_Content"].anchoredPosition = new Vector3 (0, 0, 0); //위치초기화
			// Creates or refreshes slots for keys 1301 to 1399 under
			// "SponsorShip_pants_front_Content".
			Set_Sponsor_Pants_FrontItem(PANTS_FRONT, BF_Enum.eSponsorType.PantsFront);
			// "PantsFront" matches the enum member parsed by OpenUri.
			UiNavigation.SetUriInCurrentGameUi("PantsFront");
			// Removed again by Close_SponPants_FrontList.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponPants_FrontList);
		}
		/// <summary>
		/// Hides the pants-front list, removes its back handler and shows the top list.
		/// </summary>
		public void Close_SponPants_FrontList()
		{
			RectTransforms["SponsorShip_pants_front_List"].gameObject.SetActive (false);
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponPants_FrontList);
			Open_SponsorList ();
		}
		void Open_SponPants_BackList()
		{
			// Same opening steps, for the pants-back nodes.
			RectTransforms["SponsorShip_pants_back_List"].gameObject.SetActive (true);
			RectTransforms["SponsorShip_pants_back_Content"].anchoredPosition = new Vector3 (0, 0, 0); //위치초기화
			// Creates or refreshes slots for keys 1401 to 1499 under
			// "SponsorShip_pants_back_Content".
			Set_Sponsor_Pants_BackItem(PANTS_BACK, BF_Enum.eSponsorType.PantsBack);
			// "PantsBack" matches the enum member parsed by OpenUri.
			UiNavigation.SetUriInCurrentGameUi("PantsBack");
			// Removed again by Close_SponPants_BackList.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponPants_BackList);
		}
		/// <summary>
		/// Hides the pants-back list, removes its back handler and shows the top list.
		/// </summary>
		public void Close_SponPants_BackList()
		{
			RectTransforms["SponsorShip_pants_back_List"].gameObject.SetActive (false);
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponPants_BackList);
			Open_SponsorList ();
		}
		//===============Boat_Function============================================
		void Open_SponBoatList()
		{
			// Same opening steps, for the boat nodes.
			RectTransforms["SponsorShip_boat_List"].gameObject.SetActive (true);
			RectTransforms["SponsorShip_boat_Content"].anchoredPosition = new Vector3 (0, 0, 0); //위치초기화
			// Creates or refreshes slots for keys 1501 to 1599 under "SponsorShip_boat_Content".
			Set_Sponsor_BoatItem(BOAT, BF_Enum.eSponsorType.Boat);
			// "Boat" matches the enum member parsed by OpenUri.
			UiNavigation.SetUriInCurrentGameUi("Boat");
			// Removed again by Close_SponBoatList.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponBoatList);
		}
		/// <summary>
		/// Hides the boat list, removes its back handler and shows the top list.
		/// </summary>
		public void Close_SponBoatList()
		{
			RectTransforms["SponsorShip_boat_List"].gameObject.SetActive (false);
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponBoatList);
			Open_SponsorList ();
		}
		//===============================================================

		void SetSponObj(GameObject _obj, int _index, string _path, BF_Enum.eSponsorType _type, SPONSOR_GETWAY _way)
		{
			// Refreshes a slot that already exists, found by name by a Set_Sponsor_* method.
			// Calling .gameObject on a GameObject returns the object itself, so this line simply
			// activates the slot again.
			_obj.gameObject.SetActive (true);
			// SetInfo below receives the table key, the formatted thumbnail path, the category and
			// the gain way.
			SponsorShip_SetItemInfo setObj = _obj.GetComponent<SponsorShip_SetItemInfo>();
			// The path holds a {0} placeholder filled with the table key. For example, key 850
			// with the cap path gives ".../Sponsor_cap/SYSAFEN_sponsor_cap_thum850".
			string _img = string.Format (_path, _index);
			// SetInfo runs before the button states below are set.
			setObj.SetInfo(_index, _img, _type, _way);

			// Chooses one of three button states. A CASH slot shows the buy control and hides the
			// go-area control and the gold object. Any other gain way whose row has extraBuyType 2
			// hides both controls and shows the gold object. Every remaining slot shows only the
			// go-area control. CASH is checked first, so extraBuyType is never read for CASH
			// slots. For example, a ROULLETE row with extraBuyType 2 gets the gold object, and a
			// SCENARIO row with extraBuyType 0 gets go-area.
			if (_way == SPONSOR_GETWAY.CASH)
			{
				setObj.Active_OffGoAreaObj ();
				setObj.Active_OnBuyObj ();
				setObj.Active_GoldObj (false);
			}
			else
			if (BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index).extraBuyType == 2)
			{
				// The extraBuyType 2 case for non-CASH slots: no buy control, no go-area control,
				// gold object on. The row is fetched by key through the single-row GetTblSponsor
				// overload.
				setObj.Active_OffBuyObj ();
				setObj.Active_OffGoAreaObj ();
				setObj.Active_GoldObj (true);
			}
			else
			{
				// The default case for non-CASH slots whose row does not have extraBuyType 2.
				setObj.Active_OffBuyObj ();
				setObj.Active_OnGoAreaObj ();
				setObj.Active_GoldObj (false);
			}
			// Ownership is read from the inventory on every refresh. After a purchase, refreshing
			// the category therefore switches the hold state on for the bought key.
			if (IsCheckHaveItem (_index, _type) == true)
			{
				// Owned items get the hold state.
				setObj.Active_OnHold ();
			}
			else
			{
				// The hold state is switched off again when the inventory has no entry. A reused
				// slot therefore never keeps a state left from an earlier refresh.
				setObj.Active_OffHold ();
			}
		}

		/// <summary>
		/// Builds a new slot for a key that has no slot yet. The parent is the content node named
		/// from _name; "pants_front", for example, gives "SponsorShip_pants_front_Content". The
		/// clone is then named after the key and given the same info, button states and hold state
		/// as SetSponObj would give it.
		/// </summary>
		void CreateSponsorObj(int _index, string _name, string _path, BF_Enum.eSponsorType _type, SPONSOR_GETWAY _way)
		{
			// CreateChild places a clone of m_sponItemPrefeb under the category's content node.
			GameObject _obj = CreateChild (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].gameObject, m_sponItemPrefeb);
			// The clone is activated explicitly, whatever the template's own active state is.
			_obj.SetActive (true);
			// Key 1305 gives "SponsorShip_item_slot1305". The Set_Sponsor_* methods search for
			// exactly this name with Find, so the next refresh reuses this slot instead of adding
			// another. The name format here and the format in those Find calls must stay
			// identical.
			_obj.name = string.Format ("SponsorShip_item_slot{0}", _index);
			// Same component requirement as in SetSponObj: the template must carry
			// SponsorShip_SetItemInfo.
			SponsorShip_SetItemInfo setObj = _obj.GetComponent<SponsorShip_SetItemInfo>();
			// _path contains a {0} placeholder for the key. Key 1305 with the pants-front path
			// ends in "SYSAFEN_sponsor_bottom_front_thum1305".
			string _img = string.Format (_path, _index);
			setObj.SetInfo(_index, _img, _type, _way);

			// Same three-way choice as SetSponObj. CASH shows buy; otherwise extraBuyType 2 shows
			// gold; otherwise go-area is shown.
			if (_way == SPONSOR_GETWAY.CASH)
			{
				setObj.Active_OffGoAreaObj ();
				setObj.Active_OnBuyObj ();
				setObj.Active_GoldObj (false);
			}
			else
			if (BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index).extraBuyType == 2)
			{
				// extraBuyType 2 case: both controls off, gold on.
				setObj.Active_OffBuyObj ();
				setObj.Active_OffGoAreaObj ();
				setObj.Active_GoldObj (true);
			}
			else
			{
				// Default case: go-area on, buy and gold off.
				setObj.Active_OffBuyObj ();
				setObj.Active_OnGoAreaObj ();
				setObj.Active_GoldObj (false);
			}
			// A new slot for an item already in the inventory starts in the hold state.
			if (IsCheckHaveItem (_index, _type) == true)
			{
				setObj.Active_OnHold ();
			}
			else
			{
				setObj.Active_OffHold ();
			}
		}

		/// <summary>
		/// Creates or refreshes one slot per cap row, meaning keys 801 to 899. The bounds are
		/// exclusive, so keys 800 and 900 are left out. A row gets a slot in two cases. The first
		/// is gainwayType 1, 2 or 5 (SCENARIO, TOURNAMENT, LUCKY) with gainLocationIndex from 10000
		/// to 49999. The second is gainwayType 3, 4 or 6 (REWARDBOX, CASH, ROULLETE) at any
		/// location. The bands are disjoint and each row has one gainwayType, so a row leads to at
		/// most one create or refresh. Slots are never hidden or removed here.
		/// </summary>
		void Set_Sponsor_CapItem(string _name, BF_Enum.eSponsorType _type)
		{
			// Fetches the whole sponsor table on each call. Every category method scans all rows
			// and keeps only its own key range.
			Dictionary<int, tbl_sponsor> tbl = BF_Singleton<BF_Table>.Instance.GetTblSponsor ();
			// Rows are handled in the order the dictionary enumerates them. No sorting is done
			// here.
			foreach(KeyValuePair<int, tbl_sponsor> pair in tbl)
			{
				// Key 850 passes this test. Key 900 fails it and belongs to the sunglasses range
				// instead.
				if (pair.Key > 800 && pair.Key < 900) //모자태그
				{
					// The four location bands below treat gainwayType 1, 2 and 5 identically, so
					// together they work as one range from 10000 to 49999. A row with gainwayType
					// 1 and gainLocationIndex 9999 or 50000 gets no slot.
					if (pair.Value.gainLocationIndex >= 10000 && pair.Value.gainLocationIndex < 20000) //스테이지
					{
						// gainwayType 1 gives a SCENARIO slot.
						if (pair.Value.gainwayType == 1) //시나리오
						{
							// Looks the slot up by name among the content node's direct children.
							// If found, it is refreshed; if not, it is created and named so the
							// next lookup finds it. Reopening the list therefore never adds a
							// second slot for the same key.
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								// Refresh path: passes the found child's GameObject to SetSponObj
								// with the cap thumbnail path and SCENARIO.
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						else
							{
								// Create path: CreateSponsorObj builds the content key from _name
								// again and names the new slot after pair.Key.
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						// gainwayType 2 gives a TOURNAMENT slot.
						if (pair.Value.gainwayType == 2) //토너먼트
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						// gainwayType 5 gives a LUCKY slot.
						if (pair.Value.gainwayType == 5) //럭키상자
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Second band, 20000 to 29999, with the same three gain-way mappings as the
					// first.
					if (pair.Value.gainLocationIndex >= 20000 && pair.Value.gainLocationIndex < 30000) //월드지역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Third band, 30000 to 39999, with the same mappings.
					if (pair.Value.gainLocationIndex >= 30000 && pair.Value.gainLocationIndex < 40000) //무역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Fourth band, 40000 to 49999, with the same mappings. Nothing at or above
					// 50000 is handled for gain ways 1, 2 and 5.
					if (pair.Value.gainLocationIndex >= 40000 && pair.Value.gainLocationIndex < 50000) //경마
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}

					// These three checks sit outside the location bands. A gainwayType 3 row gets
					// a REWARDBOX slot whatever its gainLocationIndex is, including 0.
					if (pair.Value.gainwayType == 3) //보상상자
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
					}
					// gainwayType 4 gives CASH, the only gain way for which the slot methods show
					// the buy control.
					if (pair.Value.gainwayType == 4) //상점
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
					}
					// gainwayType 6 gives ROULLETE. A value such as 0 or 7 matches no branch in
					// this method, and the row gets no slot.
					if (pair.Value.gainwayType == 6) //럭키룰렛
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same filter and slot logic as Set_Sponsor_CapItem, for keys 901 to 999. Thumbnails come
		/// from the Sponsor_sunglasses folder. Key 905, for example, gives a path ending in
		/// "SYSAFEN_sponsor_sunglasses_thum905" and the slot "SponsorShip_item_slot905" under
		/// "SponsorShip_sunglass_Content".
		/// </summary>
		void Set_Sponsor_SunglassItem(string _name, BF_Enum.eSponsorType _type)
		{
			// Full table again, filtered by key range in the loop.
			Dictionary<int, tbl_sponsor> tbl = BF_Singleton<BF_Table>.Instance.GetTblSponsor ();
			foreach(KeyValuePair<int, tbl_sponsor> pair in tbl)
			{
				// Exclusive bounds: 900 and 1000 are outside this range.
				if (pair.Key > 900 && pair.Key < 1000) //선글라스태그
				{
					// The four bands together cover 10000 to 49999 for gainwayType 1, 2 and 5.
					if (pair.Value.gainLocationIndex >= 10000 && pair.Value.gainLocationIndex < 20000) //스테이지
					{
						if (pair.Value.gainwayType == 1) //시나리오
						{
							// The name lookup decides between refresh and create, as in the cap
							// list.
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						// gainwayType 2 gives TOURNAMENT.
						if (pair.Value.gainwayType == 2) //토너먼트
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						// gainwayType 5 gives LUCKY.
						if (pair.Value.gainwayType == 5) //럭키상자
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Second band, 20000 to 29999, with identical mappings.
					if (pair.Value.gainLocationIndex >= 20000 && pair.Value.gainLocationIndex < 30000) //월드지역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Third band, 30000 to 39999.
					if (pair.Value.gainLocationIndex >= 30000 && pair.Value.gainLocationIndex < 40000) //무역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Fourth band, 40000 to 49999.
					if (pair.Value.gainLocationIndex >= 40000 && pair.Value.gainLocationIndex < 50000) //경마
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}

					// gainwayType 3 gives REWARDBOX at any location.
					if (pair.Value.gainwayType == 3) //보상상자
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
					}
					// gainwayType 4 gives CASH, which shows the buy control.
					if (pair.Value.gainwayType == 4) //상점
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
					}
					// gainwayType 6 gives ROULLETE. Other gain-way values get no slot.
					if (pair.Value.gainwayType == 6) //럭키룰렛
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same logic as the cap list, for shirt-front keys 1001 to 1099. The content node uses
		/// "shirt_front", while the thumbnails come from the Sponsor_top_front folder. Key 1010,
		/// for example, gives a path ending in "SYSAFEN_sponsor_top_front_thum1010".
		/// </summary>
		void Set_Sponsor_Shirt_FrontItem(string _name, BF_Enum.eSponsorType _type)
		{
			// Full table, filtered by key below.
			Dictionary<int, tbl_sponsor> tbl = BF_Singleton<BF_Table>.Instance.GetTblSponsor ();
			foreach(KeyValuePair<int, tbl_sponsor> pair in tbl)
			{
				// Keys 1000 and 1100 are excluded by the strict comparisons.
				if (pair.Key > 1000 && pair.Key < 1100) //상의앞태그
				{
					// Bands from 10000 to 49999 apply only to gainwayType 1, 2 and 5.
					if (pair.Value.gainLocationIndex >= 10000 && pair.Value.gainLocationIndex < 20000) //스테이지
					{
						// gainwayType 1 gives SCENARIO.
						if (pair.Value.gainwayType == 1) //시나리오
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								// Refresh path for an existing shirt-front slot.
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								// Create path when no child named after the key exists yet.
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						// gainwayType 2 gives TOURNAMENT.
						if (pair.Value.gainwayType == 2) //토너먼트
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						// gainwayType 5 gives LUCKY.
						if (pair.Value.gainwayType == 5) //럭키상자
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Second band, 20000 to 29999.
					if (pair.Value.gainLocationIndex >= 20000 && pair.Value.gainLocationIndex < 30000) //월드지역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Third band, 30000 to 39999.
					if (pair.Value.gainLocationIndex >= 30000 && pair.Value.gainLocationIndex < 40000) //무역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Fourth band, 40000 to 49999.
					if (pair.Value.gainLocationIndex >= 40000 && pair.Value.gainLocationIndex < 50000) //경마
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}

					// gainwayType 3 gives REWARDBOX, with no location check.
					if (pair.Value.gainwayType == 3) //보상상자
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
					}
					// gainwayType 4 gives CASH.
					if (pair.Value.gainwayType == 4) //상점
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
					}
					// gainwayType 6 gives ROULLETE.
					if (pair.Value.gainwayType == 6) //럭키룰렛
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same logic for shirt-back keys 1101 to 1199. The thumbnails come from Sponsor_top_back,
		/// and the slots go under "SponsorShip_shirt_back_Content".
		/// </summary>
		void Set_Sponsor_Shirt_BackItem(string _name, BF_Enum.eSponsorType _type)
		{
			// Full table, scanned on every open and after every shirt-back purchase.
			Dictionary<int, tbl_sponsor> tbl = BF_Singleton<BF_Table>.Instance.GetTblSponsor ();
			foreach(KeyValuePair<int, tbl_sponsor> pair in tbl)
			{
				// Keys 1100 and 1200 are outside the range.
				if (pair.Key > 1100 && pair.Key < 1200) //상의뒤태그
				{
					// Location bands apply only to gainwayType 1, 2 and 5.
					if (pair.Value.gainLocationIndex >= 10000 && pair.Value.gainLocationIndex < 20000) //스테이지
					{
						// gainwayType 1 gives SCENARIO.
						if (pair.Value.gainwayType == 1) //시나리오
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						// gainwayType 2 gives TOURNAMENT.
						if (pair.Value.gainwayType == 2) //토너먼트
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						// gainwayType 5 gives LUCKY.
						if (pair.Value.gainwayType == 5) //럭키상자
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Second band, 20000 to 29999.
					if (pair.Value.gainLocationIndex >= 20000 && pair.Value.gainLocationIndex < 30000) //월드지역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Third band, 30000 to 39999.
					if (pair.Value.gainLocationIndex >= 30000 && pair.Value.gainLocationIndex < 40000) //무역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Fourth band, 40000 to 49999.
					if (pair.Value.gainLocationIndex >= 40000 && pair.Value.gainLocationIndex < 50000) //경마
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}

					// gainwayType 3 gives REWARDBOX at any location.
					if (pair.Value.gainwayType == 3) //보상상자
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
					}
					// gainwayType 4 gives CASH.
					if (pair.Value.gainwayType == 4) //상점
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
					}
					// gainwayType 6 gives ROULLETE.
					if (pair.Value.gainwayType == 6) //럭키룰렛
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same logic for arm keys 1201 to 1299. The thumbnails come from the Sponsor_top_side
		/// folder, and the slots go under "SponsorShip_shirt_arm_Content". Key 1250, for example,
		/// gives "SponsorShip_item_slot1250".
		/// </summary>
		void Set_Sponsor_Shirt_ArmItem(string _name, BF_Enum.eSponsorType _type)
		{
			// Full table, filtered by key in the loop.
			Dictionary<int, tbl_sponsor> tbl = BF_Singleton<BF_Table>.Instance.GetTblSponsor ();
			foreach(KeyValuePair<int, tbl_sponsor> pair in tbl)
			{
				// Keys 1200 and 1300 are excluded.
				if (pair.Key > 1200 && pair.Key < 1300) //상의옆태그
				{
					// The bands from 10000 to 49999 cover gainwayType 1, 2 and 5 only.
					if (pair.Value.gainLocationIndex >= 10000 && pair.Value.gainLocationIndex < 20000) //스테이지
					{
						// gainwayType 1 gives SCENARIO.
						if (pair.Value.gainwayType == 1) //시나리오
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						// gainwayType 2 gives TOURNAMENT.
						if (pair.Value.gainwayType == 2) //토너먼트
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						// gainwayType 5 gives LUCKY.
						if (pair.Value.gainwayType == 5) //럭키상자
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Second band, 20000 to 29999.
					if (pair.Value.gainLocationIndex >= 20000 && pair.Value.gainLocationIndex < 30000) //월드지역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Third band, 30000 to 39999.
					if (pair.Value.gainLocationIndex >= 30000 && pair.Value.gainLocationIndex < 40000) //무역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Fourth band, 40000 to 49999.
					if (pair.Value.gainLocationIndex >= 40000 && pair.Value.gainLocationIndex < 50000) //경마
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}

					// gainwayType 3 gives REWARDBOX, with no location check.
					if (pair.Value.gainwayType == 3) //보상상자
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
					}
					// gainwayType 4 gives CASH.
					if (pair.Value.gainwayType == 4) //상점
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
					}
					// gainwayType 6 gives ROULLETE.
					if (pair.Value.gainwayType == 6) //럭키룰렛
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
					}
				}
			}
		}


		/// <summary>
		/// Same structure as the cap list, for pants front keys, using the "bottom_front" thumbnail
		/// folder. For example, key 1305 gives ".../SYSAFEN_sponsor_bottom_front_thum1305".
		/// </summary>
		void Set_Sponsor_Pants_FrontItem(string _name, BF_Enum.eSponsorType _type)
		{
			// The content key for this category is "SponsorShip_pants_front_Content", built from
			// PANTS_FRONT.
			Dictionary<int, tbl_sponsor> tbl = BF_Singleton<BF_Table>.Instance.GetTblSponsor ();
			// Each row is tested against the key range first, so rows from other categories are
			// skipped quickly.
			foreach(KeyValuePair<int, tbl_sponsor> pair in tbl)
			{
				// Keys 1300 and 1400 are excluded by the strict bounds.
				if (pair.Key > 1300 && pair.Key < 1400) //하의앞태그
				{
					// Gain ways 1, 2 and 5 need a location from 10000 to 49999.
					if (pair.Value.gainLocationIndex >= 10000 && pair.Value.gainLocationIndex < 20000) //스테이지
					{
						// gainwayType 1 gives SCENARIO.
						if (pair.Value.gainwayType == 1) //시나리오
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						// gainwayType 2 gives TOURNAMENT.
						if (pair.Value.gainwayType == 2) //토너먼트
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						// gainwayType 5 gives LUCKY.
						if (pair.Value.gainwayType == 5) //럭키상자
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Second band, 20000 to 29999.
					if (pair.Value.gainLocationIndex >= 20000 && pair.Value.gainLocationIndex < 30000) //월드지역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Third band, 30000 to 39999.
					if (pair.Value.gainLocationIndex >= 30000 && pair.Value.gainLocationIndex < 40000) //무역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Fourth band, 40000 to 49999.
					if (pair.Value.gainLocationIndex >= 40000 && pair.Value.gainLocationIndex < 50000) //경마
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}

					// gainwayType 3 gives REWARDBOX at any location.
					if (pair.Value.gainwayType == 3) //보상상자
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
					}
					// gainwayType 4 gives CASH.
					if (pair.Value.gainwayType == 4) //상점
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
					}
					// gainwayType 6 gives ROULLETE.
					if (pair.Value.gainwayType == 6) //럭키룰렛
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same logic for pants-back keys 1401 to 1499. The thumbnails come from
		/// Sponsor_bottom_back, and the slots go under "SponsorShip_pants_back_Content".
		/// </summary>
		void Set_Sponsor_Pants_BackItem(string _name, BF_Enum.eSponsorType _type)
		{
			// Full table, filtered by key in the loop.
			Dictionary<int, tbl_sponsor> tbl = BF_Singleton<BF_Table>.Instance.GetTblSponsor ();
			foreach(KeyValuePair<int, tbl_sponsor> pair in tbl)
			{
				// Keys 1400 and 1500 are excluded.
				if (pair.Key > 1400 && pair.Key < 1500) //하의뒤태그
				{
					// Location bands apply only to gainwayType 1, 2 and 5.
					if (pair.Value.gainLocationIndex >= 10000 && pair.Value.gainLocationIndex < 20000) //스테이지
					{
						// gainwayType 1 gives SCENARIO.
						if (pair.Value.gainwayType == 1) //시나리오
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						// gainwayType 2 gives TOURNAMENT.
						if (pair.Value.gainwayType == 2) //토너먼트
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						// gainwayType 5 gives LUCKY.
						if (pair.Value.gainwayType == 5) //럭키상자
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Second band, 20000 to 29999.
					if (pair.Value.gainLocationIndex >= 20000 && pair.Value.gainLocationIndex < 30000) //월드지역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Third band, 30000 to 39999.
					if (pair.Value.gainLocationIndex >= 30000 && pair.Value.gainLocationIndex < 40000) //무역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Fourth band, 40000 to 49999.
					if (pair.Value.gainLocationIndex >= 40000 && pair.Value.gainLocationIndex < 50000) //경마
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}

					// gainwayType 3 gives REWARDBOX, with no location check.
					if (pair.Value.gainwayType == 3) //보상상자
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
					}
					// gainwayType 4 gives CASH.
					if (pair.Value.gainwayType == 4) //상점
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
					}
					// gainwayType 6 gives ROULLETE.
					if (pair.Value.gainwayType == 6) //럭키룰렛
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same logic for boat keys 1501 to 1599. The thumbnails come from the Sponsor_boat folder,
		/// and the slots go under "SponsorShip_boat_Content". Key 1501, for example, gives a path
		/// ending in "SYSAFEN_sponsor_boat_thum1501".
		/// </summary>
		void Set_Sponsor_BoatItem(string _name, BF_Enum.eSponsorType _type)
		{
			// Full table, filtered by key in the loop.
			Dictionary<int, tbl_sponsor> tbl = BF_Singleton<BF_Table>.Instance.GetTblSponsor ();
			foreach(KeyValuePair<int, tbl_sponsor> pair in tbl)
			{
				// Keys 1500 and 1600 are excluded.
				if (pair.Key > 1500 && pair.Key < 1600) //보트태그
				{
					// Bands from 10000 to 49999 cover gainwayType 1, 2 and 5 only.
					if (pair.Value.gainLocationIndex >= 10000 && pair.Value.gainLocationIndex < 20000) //스테이지
					{
						// gainwayType 1 gives SCENARIO.
						if (pair.Value.gainwayType == 1) //시나리오
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						// gainwayType 2 gives TOURNAMENT.
						if (pair.Value.gainwayType == 2) //토너먼트
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						// gainwayType 5 gives LUCKY.
						if (pair.Value.gainwayType == 5) //럭키상자
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Second band, 20000 to 29999.
					if (pair.Value.gainLocationIndex >= 20000 && pair.Value.gainLocationIndex < 30000) //월드지역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Third band, 30000 to 39999.
					if (pair.Value.gainLocationIndex >= 30000 && pair.Value.gainLocationIndex < 40000) //무역
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}
					// Fourth band, 40000 to 49999.
					if (pair.Value.gainLocationIndex >= 40000 && pair.Value.gainLocationIndex < 50000) //경마
					{
						if (pair.Value.gainwayType == 1)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.SCENARIO);
							}
						}
						if (pair.Value.gainwayType == 2)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.TOURNAMENT);
							}
						}
						if (pair.Value.gainwayType == 5)
						{
							if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
							{
								SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
							else
							{
								CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.LUCKY);
							}
						}
					}

					// gainwayType 3 gives REWARDBOX at any location.
					if (pair.Value.gainwayType == 3) //보상상자
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.REWARDBOX);
						}
					}
					// gainwayType 4 gives CASH.
					if (pair.Value.gainwayType == 4) //상점
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.CASH);
						}
					}
					// gainwayType 6 gives ROULLETE.
					if (pair.Value.gainwayType == 6) //럭키룰렛
					{
						if (RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)) != null)
						{
							SetSponObj(RectTransforms [string.Format("SponsorShip_{0}_Content", _name)].Find (string.Format ("SponsorShip_item_slot{0}", pair.Key)).gameObject, pair.Key, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
						else
						{
							CreateSponsorObj (pair.Key, _name, "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _type, SPONSOR_GETWAY.ROULLETE);
						}
					}
				}
			}
		}

		/// <summary>
		/// First step of a purchase. It stores the key, category and price type in fields and opens
		/// the ItemBuy popup for that key, with CallbackSponsorItemPurchaseCompleted as the
		/// completion callback. No currency is spent here. Only Gold and Diamond open a popup; for
		/// any other price type the fields are still overwritten but nothing else happens.
		/// </summary>
		public void PurchaseSponsorItem(int _index, BF_Enum.eSponsorType _type, string _path, string _name, string _option, BF_Enum.ePriceType _priceType)
		{
			// These three fields are the only link between this call and the argument-less
			// callback, so they must be set before the popup opens.
			m_currentSponItemIndex = _index;
			m_currentSponType = _type;
			m_currentPurchaseType = _priceType;
			// The two cases differ only in the popup text key: "Popup_Item_Purchase_Sponsor" for
			// gold and "Popup_Item_Purchase_Info" for diamonds.
			switch (m_currentPurchaseType)
			{
			case BF_Enum.ePriceType.Gold:
				// title and _text are declared inside this case but are scoped to the whole switch
				// block. That is why the Diamond case assigns them without declaring them, and why
				// each case must assign them before use.
				string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");

				string _text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Sponsor");
				// The popup receives the stored key and calls the completion method. The charge
				// happens in that method, not here.
				BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuy, title, _text, m_currentSponItemIndex, CallbackSponsorItemPurchaseCompleted);
			break;
			// Diamond case: same title and callback as the gold case.
			case BF_Enum.ePriceType.Diamond:
				title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");
				_text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Info");
				// Same popup type and callback as the gold case, so both price types end in
				// CallbackSponsorItemPurchaseCompleted.
				BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuy, title, _text, m_currentSponItemIndex, CallbackSponsorItemPurchaseCompleted);
			break;
			}
		}

		/// <summary>
		/// Second step of a purchase, called by the confirm popup. It uses the stored key, category
		/// and price type. On success it shows a completion popup, refreshes the bought category's
		/// slots, sends a retention event and shows the base info UI. On failure it shows an
		/// insufficient-funds notice that can lead to the shop. In both cases it saves local player
		/// data at the end.
		/// </summary>
		public void CallbackSponsorItemPurchaseCompleted()
		{
			// IsCheckBuy_SponsorItem does more than check: when it returns true, the price has
			// already been subtracted and the item added.
			if (IsCheckBuy_SponsorItem(m_currentSponItemIndex, m_currentSponType, m_currentPurchaseType) == true)
			{
				// Shares its title text key with the confirm popup.
				string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");

				string _text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Complete");
				// A completion popup with no callback, so dismissing it triggers nothing further
				// here.
				BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuyComplete, title, _text, m_currentSponItemIndex, null);

				// Refreshes only the category stored by PurchaseSponsorItem. Its slots already
				// exist from when the list opened, so the pass goes through SetSponObj, and the
				// bought key's hold state turns on.
				switch (m_currentSponType)
				{
				case BF_Enum.eSponsorType.Cap:
					{
						// Same arguments that Open_SponCapList passes, so the same content node is
						// refreshed.
						Set_Sponsor_CapItem(CAP, BF_Enum.eSponsorType.Cap);
						// Retention event through PlatformService. The event names differ from the
						// URI names; Arm, for example, sends "BUYtSide".
						PlatformService.Adbrix.AdbrixRetention("BUYcap");
						break;
					}
				case BF_Enum.eSponsorType.Sunglasses:
					{
						// Sunglasses refresh, followed by "BUYsun".
						Set_Sponsor_SunglassItem(SUNGLASS, BF_Enum.eSponsorType.Sunglasses);
						PlatformService.Adbrix.AdbrixRetention("BUYsun");
						break;
					}
				case BF_Enum.eSponsorType.TShirtFront:
					{
						Set_Sponsor_Shirt_FrontItem(TSHIRT_FRONT, BF_Enum.eSponsorType.TShirtFront);
						// Shirt front sends "BUYtFront"; shirt back below sends "BUYtBack".
						PlatformService.Adbrix.AdbrixRetention("BUYtFront");
						break;
					}
				case BF_Enum.eSponsorType.TShirtBack:
					{
						Set_Sponsor_Shirt_BackItem(TSHIRT_BACK, BF_Enum.eSponsorType.TShirtBack);
						PlatformService.Adbrix.AdbrixRetention("BUYtBack");
						break;
					}
				case BF_Enum.eSponsorType.Arm:
					{
						Set_Sponsor_Shirt_ArmItem(TSHIRT_ARM, BF_Enum.eSponsorType.Arm);
						// Arm is the one case whose event uses "Side" rather than the category
						// name.
						PlatformService.Adbrix.AdbrixRetention("BUYtSide");
						break;
					}
				case BF_Enum.eSponsorType.PantsFront:
					{
						Set_Sponsor_Pants_FrontItem(PANTS_FRONT, BF_Enum.eSponsorType.PantsFront);
						PlatformService.Adbrix.AdbrixRetention("BUYbFront");
						break;
					}
				case BF_Enum.eSponsorType.PantsBack:
					{
						Set_Sponsor_Pants_BackItem(PANTS_BACK, BF_Enum.eSponsorType.PantsBack);
						PlatformService.Adbrix.AdbrixRetention("BUYbBack");
						break;
					}
				case BF_Enum.eSponsorType.Boat:
					{
						// Boat refresh, followed by "BUYboat".
						Set_Sponsor_BoatItem(BOAT, BF_Enum.eSponsorType.Boat);
						PlatformService.Adbrix.AdbrixRetention("BUYboat");
						break;
					}
				}
				// Called only on the success path, after the list refresh.
				BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ShowBaseInfoUi (true);
			}
			else
			{
				// Failure path: nothing was spent or added. The notice text depends on the stored
				// price type, and its button leads to CallBackPurchaseShop.
				switch (m_currentPurchaseType)
				{
				// Gold failure uses "Popup_Gold_Insufficiency_Info".
				case BF_Enum.ePriceType.Gold:
					{
						string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
						string _text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Gold_Insufficiency_Info");
						// Notice2 with CallBackPurchaseShop as the follow-up.
						BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, title, _text, CallBackPurchaseShop);
					}
					break;
				// Diamond failure uses "Popup_Diamond_Insufficiency_Info", with the same
				// follow-up.
				case BF_Enum.ePriceType.Diamond:
					{
						string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
						string _text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Info");
						// Same popup type and callback as the gold notice.
						BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, title, _text, CallBackPurchaseShop);
					}
					break;
				}
			}
			// Runs after both branches, so local data is saved whether or not the purchase went
			// through.
			BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData ();
		}
		/// <summary>
		/// Opens the shop tab that matches the stored price type. It reads m_currentPurchaseType
		/// when the notice button is pressed, not when the notice opened.
		/// </summary>
		public void CallBackPurchaseShop()
		{
			// Only Gold and Diamond open the shop; any other value does nothing.
			switch (m_currentPurchaseType)
			{
			case BF_Enum.ePriceType.Gold:
				// The GOODS member name becomes the shop's parameter, so this passes "GOLD".
				UiNavigation.PushGameUi(BF_Enum.eGameUi.Shop_Ui, ShopViewController.GOODS.GOLD.ToString());
			break;
			case BF_Enum.ePriceType.Diamond:
				// Passes "DIAMOND" for diamond shortfalls.
				UiNavigation.PushGameUi(BF_Enum.eGameUi.Shop_Ui, ShopViewController.GOODS.DIAMOND.ToString());
			break;
			}
		}

		/// <summary>
		/// Checks and buys in one call. It returns true only after it has subtracted the price and
		/// added the item. It returns false, with no changes, when funds are short or the price
		/// type is neither Gold nor Diamond. Gold is compared against the row's extraBuyAmount, and
		/// diamonds go through IsEnoughDiamond with needDiamond.
		/// </summary>
		bool IsCheckBuy_SponsorItem(int _index, BF_Enum.eSponsorType _type, BF_Enum.ePriceType _priceType)
		{
			// tbl is a Dictionary, so tbl[_index] below throws KeyNotFoundException for a key that
			// is not in the table.
			Dictionary<int, tbl_sponsor> tbl = BF_Singleton<BF_Table>.Instance.GetTblSponsor ();

			// Each price type reads a different column of the same row.
			switch (_priceType)
			{
			case BF_Enum.ePriceType.Gold:
				// Equality is enough. With 500 gold and an extraBuyAmount of 500, the check passes
				// and SubGold(500) is called.
				if (_playerVm.Gold.Value >= tbl[_index].extraBuyAmount)
				{
					// The price is subtracted before the item is added. Only after both calls does
					// the method return true.
					_playerVm.SubGold(tbl[_index].extraBuyAmount);
					// Adds the item under the category passed in. That same category and key are
					// what IsCheckHaveItem later looks up.
					_inventoryVm.AddSponsorItem(_type, _index);
					return true;
				}
				// Falling out of the switch leads to the false return below.
				break;
			case BF_Enum.ePriceType.Diamond:
				// The diamond comparison is left to the view model's IsEnoughDiamond instead of
				// being done here.
				if (_playerVm.IsEnoughDiamond(tbl[_index].needDiamond) == true)
				{
					// Same order as the gold path: subtract first, then add the item.
					_playerVm.SubDiamond(tbl[_index].needDiamond);
					_inventoryVm.AddSponsorItem(_type, _index);
					return true;
				}
				break;
			}
			// Reached when funds are short or the price type has no case.
			return false;
		}

		/// <summary>
		/// An item counts as owned when the inventory returns a non-null ItemInfo for the category
		/// and key.
		/// </summary>
		bool IsCheckHaveItem(int _index, BF_Enum.eSponsorType _type)
		{
			// The inventory view model is resolved from the container on each call, so this check
			// does not depend on OnSpawned having set _inventoryVm.
			var inventoryvm = BF_App.Ioc.GetInstance<InventoryViewModel>();
			ItemInfo slotVm;
			// The lookup takes both the category and the key, so the same key stored under a
			// different category would not count here.
			slotVm = inventoryvm.GetSponsorItem(_type, _index);
			// A null entry means not owned, and the slot's hold state is switched off.
			if (slotVm == null)
			{
				return false;
			}
			// Any non-null entry counts as owned, whatever it contains.
			return true;
		}
	}
}
