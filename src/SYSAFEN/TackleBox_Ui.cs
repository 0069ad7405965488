using BaseFrame;
using static BaseFrame.PlatformService;
using DG.Tweening;
using JetBrains.Annotations;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
	public class TackleBox_Ui : IBaseUi
	{
		[Serializable] class StageFishInfo
		{
			public Image FishImg;
			public Text FishText;
			public RectTransform FishParentPos;
		}

		[Serializable] class FishViewInfo
		{
			public Text stageName;
			public List<StageFishInfo> fishInfo;
		}

		/// <summary>
		/// 타클박스안에 루어라인캡슐을 구분짓기 위해 만든 enum
		/// </summary>
		private enum ITEM_TYPE
		{
			Lure,
			Line,
			Rod,
			Reel,
			Capsule
		}
		//enum ITEM_TYPE

		/// <summary>
		/// 구매 실패 사유 구분 (수량 초과, 비용 부족)
		/// </summary>
		private enum POPUP_PURCHASE_FAIL_TYPE
		{
			Amount,
			Cost
		}
		//enum POPUP_PURCHASE_FAIL_TYPE

		public enum URI
		{
			None,
			Lure_map1,
			Lure_map2,
			Lure_map3,
			Lure_map4,
			Sponsor,
			Line,
			Rod,
			Reel,
			Capsule,
			AdShop,
		}
		//enum URI

		public ScrollRect m_lureScrollRect;
		public GameObject[] m_lureWorldGrid;
		public GameObject m_lureItem;
		public GameObject m_lineItem;
		public GameObject m_capsuleItem;
		public GameObject m_emptyItem;

		[SerializeField] private Transform m_lure3dModelAnchor;
		[SerializeField] private Transform m_rod3ModelAnchor;
		[SerializeField] private Transform m_reel3ModelAnchor;

		[SerializeField] GameObject[] m_tapLst;

		[SerializeField] private TackleBox_LureTouch m_lureTouchScipt;
		[SerializeField] private List<FishViewInfo> m_fishViewInfo;
		[SerializeField] private GameObject[] _redMaarkNotificationIcon;
		
		// 어항 미리보기 이펙트
		[SerializeField] private RawImage _chemistryPopupImage = null;
		[SerializeField] private Camera _chemistryPopupCamera = null;
		[SerializeField] private Button _questionLure = null;
		[SerializeField] private Button _questionLurePop = null;
		[SerializeField] private Button _questionRecommend = null;
		[SerializeField] private Button _questionLine = null;
		[SerializeField] private Button _questionCapsule = null;
		[SerializeField] private Button _questionCapsulePop = null;
		[SerializeField] private Button _questionRod = null;
		[SerializeField] private Button _questionReel = null;
		[SerializeField] private AdShopViewController _adShopVc = null;
		[SerializeField] private Button _adShopBtn = null;

		//어항 이펙트 RenderTexture
		private RenderTexture _chemistryPopupRenderTexture = null;

		/// 스크롤에 스폰된 아이템을 클릭시 
		/// 이전 아이템을 다시 클릭하지 않았는데 부스터 종료시 이전 아이템을 알맞게 처리해주기 위해 사용
		private Action m_prevSelectItem;

		//LureItemClickEvent 와 LineItemClickEvent를 통해 구매 및 사용하고 구매 처리 후 RefreshLureItem을 호출 하는데 이때 m_refreshCnt를 사용
		private Action m_refreshCnt;

		//m_currentWorldText = Lure_map1(WorldMap_Map_10000). 한국어(낚시터1). 영어(Sandblasted ridge).
		private string m_currentWorldText;

		//어떤 월드 맵의 타클 박스를 오픈하는 지 판단하기 위해 사용 루어에서만 사용
		private int m_currentWorldMapIndex;

		private Transform m_lureTrans;
		private List<Transform> m_rodTransList;
		private List<Transform> m_reelTransList;

		// 2018.01.24 이전 아이템 off로 만들어 주기.
		private TackleBox_LureItem m_prevLureUseItem;
		private TackleBox_LineItem m_prevLineUseItem;
		private TackleBox_CapsuleItem m_prevAttackCapsuleUseItem;
		private TackleBox_CapsuleItem m_prevSpeedCapsuleUseItem;
		private TackleBox_CapsuleItem m_prevExpCapsuleUseItem;

		/// m_currentIndex는 항상 그 클릭 예정인 아이템의 index를 담고 있다
		/// 1. 루어탭을 처음 들어왔을때 - 씬에는 아이템이 100% 스폰 되어 있기 때문에 첫 아이템인 1006이 담기게 됨.
		/// 1-1. 100% 스폰이 다 되고 루어에서 처음 아이템이 아닌 다른 구입 아이템을 들어가게 되면 0이 초기화 되어 들어오는데 이때 채집 조사를 통해 
		/// 그 구입 아이템이 속한 월드맵의 조사 데이터(채집한 어종)가 올바르게 적용 될수 있도록 m_currentIndex = 월드맵Index(m_currentWorldMapIndex)로 세팅.
		/// 2. 루어 탭에서 다른 아이템을 클릭 후 타클박스를 닫고 다른 탭(라인, 낚시대, 릴)갔다가 다시 루어 탭으로 들어오면
		///  그 마지막으로 클릭한 아이템이 담겨져 있음.
		private int m_currentIndex;

		/// 낚시대 or릴의 인덱스를 담아둠
		private int m_currentRodAndReelIndex;
		//m_PrevIndex는 이전 루어 아이템을 비교하기 위해 사용 중 (다른 곳은 사용안함)
		private int m_PrevIndex;

		private ITEM_TYPE m_currentItemType;
		private BF_Enum.ePriceType m_currentPriceType;

		//구매 버튼을 구매 가능, 불가능으로 바꾸기 위해 사용
		private bool m_isLock;
		// 타클 박스에서 사용
		private POPUP_PURCHASE_FAIL_TYPE m_popupPurchaseType;

		private DateTime m_rePurchaseTimeLure;
		private DateTime m_rePurchaseTimeLine;
		private bool m_isCheckRepuchaseLure;
		private bool m_isCheckRepuchaseLine;

		//모델들
		private InventoryViewModel _inventoryVm = null;
		private PlayerViewModel _playerVm;
		private FishArchiveViewModel _fishArchiveVm;
		private StageViewModel _stageVm;

		//컨트롤러들
		private List<Transform> m_fishViewTrans;
		private BF_Player _playerVc;

		private void Awake()
		{
			//루어, 라인, 낚시대, 릴, 캡슐의 모든 패널을 Rect형태로 가져옴.
			InitInternalRectTransforms();

			//타클 박스의 버튼 모두 가져옴.
			InitInternalButton();

			//타클 박스의 라벨 모두 가져옴.
			InitInternalLabel();

			//타클 박스의 스프라이트 모두 가져옴.
			InitInternalSprite();

			//구매 라인 관련 텍스쳐 가져옴.
			InitInternalTexture();

			//낚시대와 릴의 타입별 리스트 생성.
			m_rodTransList = new List<Transform>();
			m_reelTransList = new List<Transform>();
			//어항에서 사용할 물고기 리스트
			m_fishViewTrans = new List<Transform>();

			//루어_버튼클릭이벤트
			_questionLure.onClick.AddListener(ButtonQuestionMark_Lure);
			_questionLurePop.onClick.AddListener(ButtonQuestionMark_LurePop);
			_questionRecommend.onClick.AddListener(ButtonQuestionMark_LureRecommend);
			_questionLine.onClick.AddListener(ButtonQuestionMark_Line);
			_questionCapsulePop.onClick.AddListener(ButtonQuestionMark_CapsulePop);
			_questionCapsule.onClick.AddListener(ButtonQuestionMark_Capsule);
			_questionRod.onClick.AddListener(ButtonQuestionMark_Rod);
			_questionReel.onClick.AddListener(ButtonQuestionMark_Reel);
			_adShopBtn.onClick.AddListener(ButtonAdShop);
		}

		//스폰된 타클 박스는 OnSpawned를 통해 각각을 적용시킬 초기값을 넣어줌.
		//항상 타클 박스를 열면 개시되는 로직. (스폰되는 순간에 하고싶은 로직 포함)
		[UsedImplicitly]
		private void OnSpawned()
		{
			_inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
			_fishArchiveVm = BF_App.Ioc.GetInstance<FishArchiveViewModel>();
			_stageVm = BF_App.Ioc.GetInstance<StageViewModel>();
			_playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
			_playerVc = BF_Singleton_MonoBehaviour<BF_Player>.Instance;

			m_rePurchaseTimeLure = _inventoryVm.GetLureRePurchaseTime();
			m_rePurchaseTimeLine = _inventoryVm.GetLineRePurchaseTime();

			SetAdsLureCheck();
			SetAdsLineCheck();

			// 2018.01.24, m_prevSelectItem은 루어를 선택한 state에서 이전 아이템을 off 해주기 위해 사용하는데 타클박스를 닫을때 일단은 이 녀석을 먼저 호출하고 Null로 만들어 줌.
			if (m_prevSelectItem != null)
			{
				m_prevSelectItem();
				m_prevSelectItem = null;
			}

			//루어 이펙트의 이전 아이템을 기억 시키기 위해 쓰고 있음.
			m_PrevIndex = 0;

			OpenTakcleList();
			CloseLureBox();
			CloseLineBox();
			CloseRodReelBox();
			CloseCapsuleBox();

			//루어의 경우 월드맵별로 맞는 루어가 나타나도록 Index를 10000(MAP_001), 20000(MAP_002)... 세팅됨. (타클 박스는 공용으로 사용)
			int worldIndex = _inventoryVm.GetUseLure() / 10000;
			// The first digit group of the equipped lure's index picks the world: for example
			// 23004 / 10000 = 2 by integer division, and 2 * 10000 = 20000 is that world's map
			// index.
			m_currentWorldMapIndex = worldIndex * 10000;
			m_currentWorldText =
				BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
					string.Format("WorldMap_Map_{0}", m_currentWorldMapIndex));

			// 어항 물고기 리스트 클리어
			m_fishViewTrans.Clear();

			// 어항 미리보기
			_chemistryPopupRenderTexture = new RenderTexture(512, 512, 16, RenderTextureFormat.ARGB32);
			_chemistryPopupRenderTexture.Create();
			_chemistryPopupImage.texture = _chemistryPopupRenderTexture;
			_chemistryPopupCamera.targetTexture = _chemistryPopupRenderTexture;
		}

		private void OnDespawned()
		{
			// The image and the camera are detached from the texture before it is released, so
			// neither of them keeps a reference to a destroyed texture.
			_chemistryPopupImage.texture = null;
			_chemistryPopupCamera.targetTexture = null;
			_chemistryPopupRenderTexture.Release();
			Destroy(_chemistryPopupRenderTexture);
			_chemistryPopupRenderTexture = null;

			_adShopVc.Hide();
		}
		
		
		/// OpenUri 슈퍼 오버라이딩
		public override void OpenUri(string uri, List<object> parameters)
		{
			// string을 URI형태의 enum 형태로 변환하여 처리
			URI parsedUri = (URI)Enum.Parse(typeof(URI), uri);

			// When parameters are given, the first element must be a boxed int. A nonzero value is
			// used as the map index and replaces the world default chosen in the switch below.
			if (parameters != null)
			{
				//커스텀 이펙트의 아이템 구매 직후 이펙트 뜰때 해주는거라 예외 처리.
				// 월드 맵 인덱스.
				m_currentIndex = (int)parameters[0];
			}

			switch (parsedUri)
			{
			case URI.Sponsor:
				ButtonSponsor();
				break;
			case URI.Line:
				ButtonLineBox();
				break;
			case URI.Lure_map1:
				CloseTakcleList();
				//캠프신에서 compassObj를 사용하지 않는 이유 = 정보 창에 들어갔을때 m_currentIndex에 월드맵의 0번째 물고기 아이템이 들어가 있어
				//그 루어가 아닌 루어의 정보가 나타남.
				if (m_currentIndex != 0)
				{
					m_currentWorldText =
						BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
							string.Format("WorldMap_Map_{0}", m_currentIndex));
					OpenLureBox(m_currentIndex, URI.Lure_map1.ToString());
				}
				else
				{
					// A zero index means no item was selected, so the first item of world 1 (index
					// 10000) is selected and its world name is loaded.
					m_currentIndex = 10000;
					m_currentWorldText =
						BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
							string.Format("WorldMap_Map_{0}", m_currentIndex));
					OpenLureBox(m_currentIndex, URI.Lure_map1.ToString());
				}
				break;
			case URI.Lure_map2:
				CloseTakcleList();
				if (m_currentIndex != 0)
				{
					m_currentWorldText =
						BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
							string.Format("WorldMap_Map_{0}", m_currentIndex));
					OpenLureBox(m_currentIndex, URI.Lure_map2.ToString());
				}
				else
				{
					m_currentIndex = 20000;
					m_currentWorldText =
						BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
							string.Format("WorldMap_Map_{0}", m_currentIndex));
					OpenLureBox(m_currentIndex, URI.Lure_map2.ToString());
				}
				break;
			case URI.Lure_map3:
				CloseTakcleList();
				if (m_currentIndex != 0)
				{
					m_currentWorldText =
						BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
							string.Format("WorldMap_Map_{0}", m_currentIndex));
					OpenLureBox(m_currentIndex, URI.Lure_map3.ToString());
				}
				else
				{
					m_currentIndex = 30000;
					m_currentWorldText =
						BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
							string.Format("WorldMap_Map_{0}", m_currentIndex));
					OpenLureBox(m_currentIndex, URI.Lure_map3.ToString());
				}
				break;
			case URI.Lure_map4:
				CloseTakcleList();
				if (m_currentIndex != 0)
				{
					m_currentWorldText =
						BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
							string.Format("WorldMap_Map_{0}", m_currentIndex));
					OpenLureBox(m_currentIndex, URI.Lure_map4.ToString());
				}
				else
				{
					m_currentIndex = 40000;
					m_currentWorldText =
						BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
							string.Format("WorldMap_Map_{0}", m_currentIndex));
					OpenLureBox(m_currentIndex, URI.Lure_map4.ToString());
				}
				break;
			case URI.Rod:
				OpenRodBox();
				CloseTakcleList();
				break;
			case URI.Reel:
				OpenReelBox();
				CloseTakcleList();
				break;
			case URI.Capsule:
				ButtonCapsuleBox();
				break;
			case URI.AdShop:
				ButtonAdShop();
				break;
			default:
				break;
			}
		}

		/// CloseUi 슈퍼 오버라이딩
		public override void CloseUi()
		{
			// 루어 아이템을 원래 위치로 되돌려주고 스폰풀에서 비활성화.
			if(m_lureTrans != null)
			{
				m_lureTrans.transform.position = Vector3.zero;
				BF_Singleton<BF_PoolManager>.Instance.DespawnLure(m_lureTrans);
				m_lureTrans = null;
			}
		}

		#region 타클박스 목록 Open, Close
		//게임로직 - 타클박스 목록을 오픈
		private void OpenTakcleList()
		{
			RectTransforms["TackleBox_List"].gameObject.SetActive(true);
			SetLureListRedMark();
			SetLineListRedMark();
			SetCapsuleListRedMark();
		}

		//게임로직 - 타클박스 목록을 닫음
		private void CloseTakcleList()
		{
			RectTransforms["TackleBox_List"].gameObject.SetActive(false);
		}
		#endregion

		#region 버튼들
		public void ButtonLureBox()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			CloseTakcleList();
			string url = null;
			OpenLureBox(m_currentWorldMapIndex, url);
		}

		public void ButtonRodReelBox()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			CloseTakcleList();
			OpenRodBox();
		}

		public void ButtonLineBox()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			CloseTakcleList();
			OpenLineBox();
		}

		public void ButtonSponsor()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			UiNavigation.PushGameUi(BF_Enum.eGameUi.SponsorShip_Ui);
		}

		public void ButtonCapsuleBox()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			CloseTakcleList();
			OpenCapsuleBox();
		}

		public void ButtonAdShop()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			CloseTakcleList();
			_adShopVc.Show();
			//타클 박스 버튼 리스트 오브젝트 비활성화를 위해 AdshopViewController에는 Show()부터 TackleBoxListObjActive를 넣어주고 있는데
			//AdshopViewController의 Show()는 타클 박스가 오픈 되면서 로드되는거라 그 부분 실행전에 처리해야하기 때문에 Position 정보를 이곳에서
			//입력시켜 Show() 때 바로 처리 될수 있도록 수정하였다. Setter, Getter 활용.
			_adShopVc.TackleBoxListObjActive = OpenTakcleList;
		}

		//월드 맵에서 다음 버튼을 클릭하게 되면 호출,
		public void ButtonNextWorld()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			// 타클 박스 맵 인덱스에 맞게끔 루어 스크롤과 콘텐츠들을 적용 시킴.
			for (int buttonIndex = 0; buttonIndex < m_lureWorldGrid.Length; buttonIndex++)
			{
				if (m_lureWorldGrid[buttonIndex].activeInHierarchy == true)
				{
					m_lureWorldGrid[buttonIndex].SetActive(false);
					// The grid being left is reset to the same anchored position that SetLureGrid
					// uses, so it opens scrolled to the top the next time it is shown.
					m_lureWorldGrid[buttonIndex].GetComponent<RectTransform>().anchoredPosition3D =
						new Vector3(0, 271.333f);

					// Index 3 is the last of the four world grids, so moving next from it wraps
					// around to world 1 (index 10000).
					if (buttonIndex == 3)
					{
						m_lureScrollRect.content = m_lureWorldGrid[0].GetComponent<RectTransform>();
						m_lureWorldGrid[0].SetActive(true);
						Labels["LureLine_Title_Text"].text =
							BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
								string.Format("WorldMap_Map_{0}", 10000));

						m_currentWorldText =
							BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
								string.Format("WorldMap_Map_{0}", 10000));
						Labels["Lure_fishview_worldname_Text"].text = m_currentWorldText;
						m_currentWorldMapIndex = 10000;

					}
					else
					{
						// The pre-increment moves to the next grid. Its map index is (buttonIndex
						// + 1) * 10000, so grid 1 maps to 20000. The break after this keeps the
						// loop from visiting the grid it has just activated.
						m_lureScrollRect.content = m_lureWorldGrid[++buttonIndex].GetComponent<RectTransform>();
						m_lureWorldGrid[buttonIndex].SetActive(true);
						Labels["LureLine_Title_Text"].text =
							BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
								string.Format("WorldMap_Map_{0}", (buttonIndex + 1) * 10000));

						m_currentWorldText =
							BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
								string.Format("WorldMap_Map_{0}", (buttonIndex + 1) * 10000));
						Labels["Lure_fishview_worldname_Text"].text = m_currentWorldText;
						m_currentWorldMapIndex = (buttonIndex + 1) * 10000;
					}

					break;
				}
			}
		}

		//월드 맵에서 이전 버튼을 클릭하게 되면 호출,
		public void ButtonPrevWorld()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			// 타클 박스 맵 인덱스에 맞게끔 루어 스크롤과 콘텐츠들을 적용 시킴.
			for (int buttonIndex = 0; buttonIndex < m_lureWorldGrid.Length; buttonIndex++)
			{
				if (m_lureWorldGrid[buttonIndex].activeInHierarchy == true)
				{
					m_lureWorldGrid[buttonIndex].SetActive(false);
					m_lureWorldGrid[buttonIndex].GetComponent<RectTransform>().anchoredPosition3D =
						new Vector3(0, 271.333f);

					// Moving back from grid 0 wraps around to grid 3, whose map index is 40000.
					if (buttonIndex == 0)
					{
						m_lureScrollRect.content = m_lureWorldGrid[3].GetComponent<RectTransform>();
						m_lureWorldGrid[3].SetActive(true);
						Labels["LureLine_Title_Text"].text =
							BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
								string.Format("WorldMap_Map_{0}", 40000));
						m_currentWorldText =
							BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
								string.Format("WorldMap_Map_{0}", 40000));
						Labels["LureLine_Title_Text"].text = m_currentWorldText;
						Labels["Lure_fishview_worldname_Text"].text = m_currentWorldText;
						m_currentWorldMapIndex = 40000;
					}
					else
					{
						// The pre-decrement moves to the previous grid. For example, leaving grid
						// 2 activates grid 1, whose map index is 20000.
						m_lureScrollRect.content = m_lureWorldGrid[--buttonIndex].GetComponent<RectTransform>();
						m_lureWorldGrid[buttonIndex].SetActive(true);

						Labels["LureLine_Title_Text"].text =
							BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
								string.Format("WorldMap_Map_{0}", (buttonIndex + 1) * 10000));
						m_currentWorldText =
							BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(
								string.Format("WorldMap_Map_{0}", (buttonIndex + 1) * 10000));
						Labels["Lure_fishview_worldname_Text"].text = m_currentWorldText;
						m_currentWorldMapIndex = (buttonIndex + 1) * 10000;
					}
					break;
				}
			}
		}

		//탭버튼(낚시대 - OnValueChanged의 값이 인수값으로 들어옴.
		public void ButtonRodTap(bool _isActive)
		{
			// Toggle onValueChanged also fires on the toggle that was switched off. Acting only on
			// true keeps the rod and reel models from being rebuilt twice per tab change.
			if (_isActive)
			{
				BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
				UiNavigation.SetUriInCurrentGameUi(URI.Rod.ToString());
				// The other tab's pooled 3D models are despawned and their yoyo tweens killed
				// before the new tab builds its own models under the anchors.
				for (int tabButton = 0; tabButton < m_reelTransList.Count; tabButton++)
				{
					BF_Singleton<BF_PoolManager>.Instance.DespawnObject(m_reelTransList[tabButton]);
					m_reelTransList[tabButton].transform.DOKill();
				}
				m_reelTransList.Clear();
				SetRodBox();
			}
		}
		//탭버튼(릴) - OnValueChanged의 값이 인수값으로 들어옴.
		public void ButtonReelTap(bool _isActive)
		{
			if (_isActive)
			{
				BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
				UiNavigation.SetUriInCurrentGameUi(URI.Reel.ToString());
				for (int tabButton = 0; tabButton < m_rodTransList.Count; tabButton++)
				{
					BF_Singleton<BF_PoolManager>.Instance.DespawnObject(m_rodTransList[tabButton]);
					m_rodTransList[tabButton].transform.DOKill();
				}
				m_rodTransList.Clear();
				SetReelBox();
			}
		}
		#endregion

		#region 버튼의 리스트에서 아이템을 선택 후 사용하기 or 사용중지 버튼 눌렀을 경우
		/// 사용하기 및 사용중지에 대한 처리 (루어 라인)
		public void ButtonUsingLureLineItem()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

			//m_currentIndex확인 후 우선 루어의 m_currentIndex일 경우
			if (m_currentIndex >= 10000 && m_currentIndex < 20000)
			{
				//원래 UseLure와 m_currentIndex가 같은 경우
				if (_inventoryVm.GetItemLureList().Find(x => x.itemIndex == m_currentIndex) != null)
				{
					//m_currentIndex가 같을 경우 이펙트를 초기화 시켜줌. 아래 SetSpawnLuer의 주석 참조
					if (m_prevLureUseItem != null)
					{
						// The previously equipped item's in-use marker is cleared first, so only
						// one lure shows as in use.
						m_prevLureUseItem.Off_UseObj();
					}

					//Lure_Grid_World1 아래의 아이템들은 Lure_Item1006~10010으로 이름 붙여져 있음
					//만약 루어 m_currentIndex가 1006이라면 m_prevLureUseItem기 이전 아이템을 기억 시키기 위해 사용중
					Transform tmp = RectTransforms[string.Format("Lure_Grid_World{0}", 1)].Find(string.Format("Lure_Item{0}", m_currentIndex));
					tmp.gameObject.GetComponent<TackleBox_LureItem>().On_UseObj();
					tmp.GetComponent<TackleBox_LureItem>().On_WearObj();
					m_prevLureUseItem = tmp.gameObject.GetComponent<TackleBox_LureItem>();
					//루어 낚시대 릴의 경우 사용중인 것과 m_currentIndex(인벤토리 선택)이 같을 경우 - 사용중지를 눌러도 다시 사용하기가 나오면 안됨. 

					_inventoryVm.SetUseLure(m_currentIndex);
					LoadLurePopupInfo(m_currentIndex);
					_playerVc.SetLure(m_currentIndex);

					Adbrix.AdbrixRetention("CHANGEgear");
				}
			}
			if (m_currentIndex >= 20000 && m_currentIndex < 30000)
			{
				//원래 UseLure와 m_currentIndex가 같은 경우
				if (_inventoryVm.GetItemLureList().Find(x => x.itemIndex == m_currentIndex) != null)
				{
					//m_currentIndex가 같을 경우 이펙트를 초기화 시켜줌. 아래 SetSpawnLuer의 주석 참조
					if (m_prevLureUseItem != null)
					{
						m_prevLureUseItem.Off_UseObj();
					}

					//Lure_Grid_World1 아래의 아이템들은 Lure_Item1006~10010으로 이름 붙여져 있음
					//만약 루어 m_currentIndex가 1006이라면 m_prevLureUseItem기 이전 아이템을 기억 시키기 위해 사용중
					Transform tmp = RectTransforms[string.Format("Lure_Grid_World{0}", 2)].Find(string.Format("Lure_Item{0}", m_currentIndex));
					tmp.gameObject.GetComponent<TackleBox_LureItem>().On_UseObj();
					tmp.GetComponent<TackleBox_LureItem>().On_WearObj();
					m_prevLureUseItem = tmp.gameObject.GetComponent<TackleBox_LureItem>();
					//루어 낚시대 릴의 경우 사용중인 것과 m_currentIndex(인벤토리 선택)이 같을 경우 - 사용중지를 눌러도 다시 사용하기가 나오면 안됨. 

					_inventoryVm.SetUseLure(m_currentIndex);
					LoadLurePopupInfo(m_currentIndex);
					_playerVc.SetLure(m_currentIndex);

					Adbrix.AdbrixRetention("CHANGEgear");
				}
			}
			if (m_currentIndex >= 30000 && m_currentIndex < 40000)
			{
				//원래 UseLure와 m_currentIndex가 같은 경우
				if (_inventoryVm.GetItemLureList().Find(x => x.itemIndex == m_currentIndex) != null)
				{
					//m_currentIndex가 같을 경우 이펙트를 초기화 시켜줌. 아래 SetSpawnLuer의 주석 참조
					if (m_prevLureUseItem != null)
					{
						m_prevLureUseItem.Off_UseObj();
					}

					//Lure_Grid_World1 아래의 아이템들은 Lure_Item1006~10010으로 이름 붙여져 있음
					//만약 루어 m_currentIndex가 1006이라면 m_prevLureUseItem기 이전 아이템을 기억 시키기 위해 사용중
					Transform tmp = RectTransforms[string.Format("Lure_Grid_World{0}", 3)].Find(string.Format("Lure_Item{0}", m_currentIndex));
					tmp.gameObject.GetComponent<TackleBox_LureItem>().On_UseObj();
					tmp.GetComponent<TackleBox_LureItem>().On_WearObj();
					m_prevLureUseItem = tmp.gameObject.GetComponent<TackleBox_LureItem>();
					//루어 낚시대 릴의 경우 사용중인 것과 m_currentIndex(인벤토리 선택)이 같을 경우 - 사용중지를 눌러도 다시 사용하기가 나오면 안됨. 

					_inventoryVm.SetUseLure(m_currentIndex);
					LoadLurePopupInfo(m_currentIndex);
					_playerVc.SetLure(m_currentIndex);

					Adbrix.AdbrixRetention("CHANGEgear");
				}
			}
			if (m_currentIndex >= 40000 && m_currentIndex < 50000)
			{
				//원래 UseLure와 m_currentIndex가 같은 경우
				if (_inventoryVm.GetItemLureList().Find(x => x.itemIndex == m_currentIndex) != null)
				{
					//m_currentIndex가 같을 경우 이펙트를 초기화 시켜줌. 아래 SetSpawnLuer의 주석 참조
					if (m_prevLureUseItem != null)
					{
						m_prevLureUseItem.Off_UseObj();
					}

					//Lure_Grid_World1 아래의 아이템들은 Lure_Item1006~10010으로 이름 붙여져 있음
					//만약 루어 m_currentIndex가 1006이라면 m_prevLureUseItem기 이전 아이템을 기억 시키기 위해 사용중
					Transform tmp = RectTransforms[string.Format("Lure_Grid_World{0}", 4)].Find(string.Format("Lure_Item{0}", m_currentIndex));
					tmp.gameObject.GetComponent<TackleBox_LureItem>().On_UseObj();
					tmp.GetComponent<TackleBox_LureItem>().On_WearObj();
					m_prevLureUseItem = tmp.gameObject.GetComponent<TackleBox_LureItem>();
					//루어 낚시대 릴의 경우 사용중인 것과 m_currentIndex(인벤토리 선택)이 같을 경우 - 사용중지를 눌러도 다시 사용하기가 나오면 안됨. 

					_inventoryVm.SetUseLure(m_currentIndex);
					LoadLurePopupInfo(m_currentIndex);
					_playerVc.SetLure(m_currentIndex);

					Adbrix.AdbrixRetention("CHANGEgear");
				}
			}
			// Line indices are 400–499, and all lines live in the single Line_Grid.
			if (m_currentIndex >= 400 && m_currentIndex < 500)
			{
				//원래 UseLine와 m_currentIndex가 같은 경우
				if (_inventoryVm.GetItemLineList().Find(x => x.itemIndex == m_currentIndex) != null)
				{
					//m_currentIndex가 같을 경우 이펙트를 초기화 시켜줌. 아래 SetSpawnLuer의 주석 참조
					if (m_prevLineUseItem != null)
					{
						m_prevLineUseItem.Off_UseObj();
					}
					//_Grid아래의 아이템들은 Line_Item400, Line_Item 401 이런식으로 이름 붙여져 있음
					//m_currentIndex가 400이라면 400번 아이템을 컨트롤
					Transform tmp = RectTransforms[string.Format("Line_Grid")].Find(string.Format("Line_Item{0}", m_currentIndex));
					tmp.gameObject.GetComponent<TackleBox_LineItem>().On_UseObj();
					tmp.GetComponent<TackleBox_LineItem>().On_WearObj();
					m_prevLineUseItem = tmp.gameObject.GetComponent<TackleBox_LineItem>();
					//루어 낚시대 릴의 경우 사용중인 것과 m_currentIndex(인벤토리 선택)이 같을 경우 - 사용중지를 눌러도 다시 사용하기가 나오면 안됨. 
					_inventoryVm.SetUseLine(m_currentIndex);
					LoadLinePopupInfo(m_currentIndex);

					Adbrix.AdbrixRetention("CHANGEgear");
				}
			}

			//루어_라인_근력 이펙트의 사용하기 및 사용중지의 공통 부분
			BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
		}

		/// <summary>
		/// 사용하기 및 사용중지에 대한 처리 (캡슐)
		/// </summary>
		public void ButtonUsingCapsuleItem()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			//캡슐의 Index를 비교하여 m_currentIndex가 500번대 600번대 700번대 배열에 속해 있을 경우를 각각 처리.
			//공격 캡슐 m_currentIndex = 500~600
			if (m_currentIndex >= 500 && m_currentIndex < 600)
			{
				//원래 WearAttackCapsule와 m_currentIndex(인벤토리 선택)가 같은 경우
				if (_inventoryVm.GetItemAttackCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
				{
					//m_currentIndex가 같을 경우 이펙트를 초기화 시켜줌. 아래 SetSpawnLuer의 주석 참조
					if (m_prevAttackCapsuleUseItem != null)
					{
						m_prevAttackCapsuleUseItem.Off_UseObj();
					}

					//_Grid아래의 아이템들은 Capsule_Item500, Capsule_Item 501 이런식으로 이름 붙여져 있음
					//m_currentIndex가 500이라면 500번 아이템을 컨트롤
					Transform tmp = RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", m_currentIndex));

					//_UseObj와 _WearObj는 UseObj의 경우 하얀색의 사용중 텍스트 WearObj의 경우 CapsuleIndex가 0번 인덱스 이외에 장착했을 경우 나타나는 X표시를 의미함
					tmp.gameObject.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
					tmp.gameObject.GetComponent<TackleBox_CapsuleItem>().On_WearObj();
					m_prevAttackCapsuleUseItem = tmp.gameObject.GetComponent<TackleBox_CapsuleItem>();

					//룸Playerinventory 에 정의되어 있음. 공격, 속도, 경험치 캡슐 각각을 인수로 하여 SetWear때 ItemWear를 true로 바꿈.
					//ItemWear가 true이면 지금 내가 사용중인 캡슐이라는 의미
					_inventoryVm.SetWearAttackCapsule(m_currentIndex);
					_inventoryVm.SetUseAttackCapsule(m_currentIndex);

					SetCurrentEqipmentCapsule();
					LoadCapsulePopupInfo(m_currentIndex);

					Adbrix.AdbrixRetention("CHANGEgear");
				}
			}

			//속도 캡슐
			if (m_currentIndex >= 600 && m_currentIndex < 700)
			{
				//원래 WearAttackCapsule와 m_currentIndex가 같은 경우
				if (_inventoryVm.GetItemSpeedCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
				{
					//m_currentIndex가 같을 경우 이펙트를 초기화 시켜줌. 아래 SetSpawnLuer의 주석 참조
					if (m_prevSpeedCapsuleUseItem != null)
					{
						m_prevSpeedCapsuleUseItem.Off_UseObj();
					}

					//_Grid아래의 아이템들은 Capsule_Item500, Capsule_Item 501 이런식으로 이름 붙여져 있음
					//m_currentIndex가 500이라면 500번 아이템을 컨트롤
					Transform tmp = RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", m_currentIndex));

					//_UseObj와 _WearObj는 UseObj의 경우 하얀색의 사용중 텍스트 WearObj의 경우 CapsuleIndex가 0번 인덱스 이외에 장착했을 경우 나타나는 X표시를 의미함
					tmp.gameObject.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
					tmp.gameObject.GetComponent<TackleBox_CapsuleItem>().On_WearObj();
					m_prevSpeedCapsuleUseItem = tmp.gameObject.GetComponent<TackleBox_CapsuleItem>();

					//룸Playerinventory 에 정의되어 있음. 공격, 속도, 경험치 캡슐 각각을 인수로 하여 SetWear때 ItemWear를 true로 바꿈.
					//ItemWear가 true이면 지금 내가 사용중인 캡슐이라는 의미
					_inventoryVm.SetWearSpeedCapsule(m_currentIndex);
					_inventoryVm.SetUseSpeedCapsule(m_currentIndex);

					SetCurrentEqipmentCapsule();
					LoadCapsulePopupInfo(m_currentIndex);

					Adbrix.AdbrixRetention("CHANGEgear");
				}
			}

			//경험치 캡슐
			if (m_currentIndex >= 700 && m_currentIndex < 800)
			{
				//원래 WearAttackCapsule와 m_currentIndex가 같은 경우
				if (_inventoryVm.GetItemExpCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
				{
					//m_currentIndex가 같을 경우 이펙트를 초기화 시켜줌. 아래 SetSpawnLuer의 주석 참조
					if (m_prevExpCapsuleUseItem != null)
					{
						m_prevExpCapsuleUseItem.Off_UseObj();
					}

					//_Grid아래의 아이템들은 Capsule_Item500, Capsule_Item 501 이런식으로 이름 붙여져 있음
					//m_currentIndex가 500이라면 500번 아이템을 컨트롤
					Transform tmp = RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", m_currentIndex));

					//_UseObj와 _WearObj는 UseObj의 경우 하얀색의 사용중 텍스트 WearObj의 경우 CapsuleIndex가 0번 인덱스 이외에 장착했을 경우 나타나는 X표시를 의미함
					tmp.gameObject.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
					tmp.gameObject.GetComponent<TackleBox_CapsuleItem>().On_WearObj();
					m_prevExpCapsuleUseItem = tmp.gameObject.GetComponent<TackleBox_CapsuleItem>();

					//룸Playerinventory 에 정의되어 있음. 공격, 속도, 경험치 캡슐 각각을 인수로 하여 SetWear때 ItemWear를 true로 바꿈.
					//ItemWear가 true이면 지금 내가 사용중인 캡슐이라는 의미
					_inventoryVm.SetWearExpCapsule(m_currentIndex);
					_inventoryVm.SetUseExpCapsule(m_currentIndex);

					SetCurrentEqipmentCapsule();
					LoadCapsulePopupInfo(m_currentIndex);

					Adbrix.AdbrixRetention("CHANGEgear");

				}
			}

			//캡슐의 '사용하기 및 사용중지'에 대한 공통부분.
			BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
		}

		///사용중지 (캡슐) - 목적은 사용하기와 동일.
		public void ButtonUseDisableCapsuleItem()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

			if (m_currentIndex >= 500 && m_currentIndex < 600)
			{
				//원래 WearAttackCapsule와 m_currentIndex가 같은 경우
				if (_inventoryVm.GetItemAttackCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
				{
					Transform tmp = RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", m_currentIndex));
					tmp.gameObject.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
					// Setting the wear slot to 0 unequips the attack capsule.
					// SetCurrentEqipmentCapsule then shows the empty icon, because 0 matches no
					// owned capsule.
					_inventoryVm.SetWearAttackCapsule(0);
					SetCurrentEqipmentCapsule();
					LoadCapsulePopupInfo(m_currentIndex);
				}
			}
			if (m_currentIndex >= 600 && m_currentIndex < 700)
			{
				//원래 WearAttackCapsule와 m_currentIndex가 같은 경우
				if (_inventoryVm.GetItemSpeedCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
				{
					Transform tmp = RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", m_currentIndex));
					tmp.gameObject.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
					_inventoryVm.SetWearSpeedCapsule(0);
					SetCurrentEqipmentCapsule();
					LoadCapsulePopupInfo(m_currentIndex);
				}
			}
			if (m_currentIndex >= 700 && m_currentIndex < 800)
			{
				//원래 WearAttackCapsule와 m_currentIndex가 같은 경우
				if (_inventoryVm.GetItemExpCapsuleList().Find(x => x.itemIndex == m_currentIndex) != null)
				{
					Transform tmp = RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", m_currentIndex));
					tmp.gameObject.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
					_inventoryVm.SetWearExpCapsule(0);
					SetCurrentEqipmentCapsule();
					LoadCapsulePopupInfo(m_currentIndex);
				}
			}
			BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
		}
		#endregion

		#region 타클 박스 - 아이템 금화, 다이아 구매 Btn.
		public void ButtonPurchaseLureGoldItem()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			m_currentItemType = ITEM_TYPE.Lure;
			m_currentPriceType = BF_Enum.ePriceType.Gold;
			PopupItemBuy();
		}

		public void ButtonPurchaseLureDiaItem()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			//구매하려는 아이템의 타입(루어, 낚시대 등..)과 구매할 가격 타입(금화, 다이아, 무료 보상 시청 등) 입력(ePriceType)
			m_currentItemType = ITEM_TYPE.Lure;
			m_currentPriceType = BF_Enum.ePriceType.Diamond;
			//멤버변수형태로 뭉치는 것보단 인수값으로 처리하는게 더 나은 방법으로 보임.
			//입력후 PopupItemBuy()를 통해 함수 호출
			PopupItemBuy();
		}

		public void ButtonPurchaseLineGoldItem()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			m_currentItemType = ITEM_TYPE.Line;
			m_currentPriceType = BF_Enum.ePriceType.Gold;
			PopupItemBuy();
		}

		public void ButtonPurchaseCapsuleGoldItem()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			m_currentItemType = ITEM_TYPE.Capsule;
			m_currentPriceType = BF_Enum.ePriceType.Gold;
			PopupItemBuy();
		}

		public void ButtonPurchaseCapsuleDiaItem()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			m_currentItemType = ITEM_TYPE.Capsule;
			m_currentPriceType = BF_Enum.ePriceType.Diamond;
			PopupItemBuy();
		}

		#endregion

		#region 루어 라인 광고 구매 (Lure_LinePurchaseEnd; AD)
		// 루어 라인의 타클 박스 - 광고 구매- 마지막 사용된 월드맵에 맞는 맵의 루어 ID를 무료로 지급
		/// <summary>
		/// 버튼클릭시 루어 또는 라인 광고 보기 무료지급, 구매 제한 시간 전 이후, 보상 씬 노티 기능 구현되어 있음.
		/// </summary>
		/// <param name="_index">(int); 루어(0), 라인(1) 구분자</param>
		public void ButtonBuyAds(int _index)
		{
			// 네트워크 체크
			if (!BF_Util.CheckConnectNetwork(true))
				return;

			//루어 또는 라인 광고 보는 부분의 클릭이벤트로 인수값 = 구분자로 넘어옴
			if (_index == 0)
			{
				// Index 0 means the lure ad and 1 means the line ad. Any other value plays
				// nothing.
				SetRewardVideoPlay1();
			}
			if (_index == 1)
			{
				SetRewardVideoPlay2();
			}
		}//ButtonBuyAds()


		/// <summary>
		/// 보상형 동영상 마지막 월드 맵에 있는 루어 무료 지급(ID 없을 시 최초의 루어인 6개의 루어 중 하나 지급), 구매 제한 시간 설정, 버튼 조작, 아이템 지급, 노티 구현
		/// </summary>
		public void RewardAds1(string t, int _index)
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

			//구매 가능할경우 광고 자연스럽게 끌 수 있도록 사전 입력
			string title = string.Empty;
			string desc = string.Empty;
			List<RewardItemDesc> descList = new List<RewardItemDesc>();

			// 루어 라인을 0과 1로 잡아서 무료로 지급
			_index = 0;

			if (_index == 0)
			{
				//구매제한 시간이 끝나지 않아서 버튼을 비활성화 시킴.
				m_isCheckRepuchaseLure = true;
				Buttons[string.Format("Button_buy_Lure_Free")].interactable = false;

				//30분 == 1800초
				int min = 1800;

				//구매 제한 시간 설정
				m_rePurchaseTimeLure = BF_Time.GetNowDateTime(false).AddSeconds(min);
				_inventoryVm.SetLureRePurchaseTime(m_rePurchaseTimeLure);

				//광고 구매시 타이머를 표시해주기 위해 코루틴 이용
				StartCoroutine(RePurchaseLure());

				//아이템 지급
				_inventoryVm.AddItem(m_currentIndex, 5, ItemLearningLocation.PuchaseShop);
				LoadLurePopupInfo(m_currentIndex);
				// m_refreshCnt is set only by the item click events, so this call needs an item to
				// have been clicked before the ad finishes, or it is a null delegate call.
				m_refreshCnt();

				BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

				//보상 씬 출력위한 입력
				title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
				desc = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info");
				descList.Add(new RewardItemDesc
				{
					Index = m_currentIndex,
					Amount = 5,
					Texture = ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Lure, m_currentIndex),
					Type = RewardItemType.Lure
				});

				//adbrix + 결과값을 어드윙즈로 출력
				Adbrix.AdbrixRetention("GAINLure");
			}

			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.Notice1, title, desc, descList);


		}//RewardAds1()

		public void RewardAds2(string t, int _index)
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

			//구매 가능할경우 광고 자연스럽게 끌 수 있도록 사전 입력
			string title = string.Empty;
			string desc = string.Empty;
			List<RewardItemDesc> descList = new List<RewardItemDesc>();

			// 루어 라인을 0과 1로 잡아서 무료로 지급
			_index = 1;

			if (_index == 1)
			{
				//구매제한 시간이 끝나지 않아서 버튼을 비활성화 시킴.
				m_isCheckRepuchaseLine = true;
				Buttons["Button_buy_Line_Free"].interactable = false;

				//30분 == 1800초
				int min = 1800;

				//구매 제한 시간 설정
				m_rePurchaseTimeLine = BF_Time.GetNowDateTime(false).AddSeconds(min);
				_inventoryVm.SetLineRePurchaseTime(m_rePurchaseTimeLine);

				//광고 구매시 타이머를 표시해주기 위해 코루틴 이용
				StartCoroutine(RePurchaseLine());

				//아이템 지급
				_inventoryVm.AddItem(m_currentIndex, 5, ItemLearningLocation.PuchaseShop);
				LoadLinePopupInfo(m_currentIndex);
				m_refreshCnt();

				BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

				//보상 씬 출력위한 입력
				title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
				desc =
					BF_Singleton<BF_Localization>.Instance.GetTextPopup(
						"Popup_Reward_Info");
				descList.Add(new RewardItemDesc
				{
					Index = m_currentIndex,
					Amount = 5,
					Texture = ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Line, m_currentIndex),
					Type = RewardItemType.Line
				});

				//adbrix + 결과값을 어드윙즈로 출력
				Adbrix.AdbrixRetention("GAINLine");
			}

			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.Notice1, title, desc, descList);

		}//RewardAds2()

		/// <summary>
		/// 루어 광고 클릭시 Admob_time에 사용하는 코루틴 메소드, 
		/// </summary>
		/// <returns></returns>
		private IEnumerator RePurchaseLure()
		{
			do
			{
				Labels["Lure_Admob_time_Text"].text = GetRePuchaseTimeLure();
				yield return new WaitForSeconds(0.1f);
			} while (m_isCheckRepuchaseLure);
		}//RePurchaseLure

		/// <summary>
		/// 분당 구매제한 타이머 표기 메소드
		/// </summary>
		/// <returns></returns>
		private string GetRePuchaseTimeLure()
		{
			TimeSpan ts = m_rePurchaseTimeLure - BF_Time.GetNowDateTime(false);

			// Once the cooldown has passed, the span is clamped to zero and the free button is
			// enabled again. Clearing the flag here is what ends RePurchaseLure's loop.
			if (ts.TotalMilliseconds < 0)
			{
				ts = TimeSpan.Zero;
				m_isCheckRepuchaseLure = false;
				Buttons["Button_buy_Lure_Free"].interactable = true;
			}

			// Only the minute and second components are shown. With a 30-minute cooldown, a
			// remainder of 1 hour or more would not show its hours: 29:59 is shown as "29:59".
			return string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);

		}//GetRePuchaseTimeLure

		/// <summary>
		/// 광고 라인 클릭시 Admob_time에 사용하는 코루틴 메소드, 
		/// </summary>
		/// <returns></returns>
		private IEnumerator RePurchaseLine()
		{
			do
			{
				Labels["Line_Admob_time_Text"].text = GetRePuchaseTimeLine();
				yield return new WaitForSeconds(0.1f);
			} while (m_isCheckRepuchaseLine);
		}//RePurchaseLine

		/// <summary>
		/// 분당 구매제한 타이머 표기 메소드
		/// </summary>
		/// <returns></returns>
		private string GetRePuchaseTimeLine()
		{
			TimeSpan ts = m_rePurchaseTimeLine - BF_Time.GetNowDateTime(false);

			if (ts.TotalMilliseconds < 0)
			{
				ts = TimeSpan.Zero;
				m_isCheckRepuchaseLine = false;
				Buttons["Button_buy_Line_Free"].interactable = true;
			}
			
			return string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);

		}//GetRePuchaseTimeLine
		#endregion

		#region 낚시대 릴 업그레이드 Btn.
		//업그레이드는 낚시대 릴 탭에서만 사용되며 Buy함수와 같은 History(?)로 인식하여 주석 최소화함.
		public void ButtonUpgadeRod()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			//인벤에 있는 낚시대 index
			m_currentRodAndReelIndex = _inventoryVm.GetUseRod();
			m_currentItemType = ITEM_TYPE.Rod;
			m_currentPriceType = BF_Enum.ePriceType.Gold;
			PopupItemUpgrade();
		}

		public void ButtonUpgadeReel()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			//인벤에 있는 릴 index
			m_currentRodAndReelIndex = _inventoryVm.GetUseReel();
			m_currentItemType = ITEM_TYPE.Reel;
			m_currentPriceType = BF_Enum.ePriceType.Gold;
			PopupItemUpgrade();
		}
		#endregion

		#region 팝업(팝업매니저) 로직

		/// <summary>
		/// 구매 팝업 띄움
		/// </summary>
		private void PopupItemBuy()
		{
			string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");
			string desc = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Info");

			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemCountBuy,
																		   title, desc, m_currentIndex, null, callback: CallBackPurchaseCompleted);
		}

		/// <summary>
		/// 업그레이드 팝업 띄움
		/// </summary>
		private void PopupItemUpgrade()
		{
			string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Upgrade_L");
			string desc = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Upgrade_Info");

			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemUpgrade(BF_Enum.ePopupType.ItemUpgrade, title, desc,
																			   m_currentRodAndReelIndex, CallBackUpgradeCompleted);
		}

		#region 2018.01.26 팝업매니저. 아이템 구매 증감. (Lure_LinePurchaseEnd; AD)
		/// <summary>
		/// 외부 껍데기 함수 - 상점 진입시 구매창 띄우기 골드(쇼핑몰)
		/// </summary>
		public void CallBackPurchaseGoldShop()
		{
			ShopViewController shopController = UiNavigation.PushGameUi<ShopViewController>(BF_Enum.eGameUi.Shop_Ui, ShopViewController.GOODS.GOLD.ToString());
			shopController.Show();
		}

		/// <summary>
		/// 외부 껍데기 함수 - 상점 진입시 구매창 띄우기 다이아(결제상점)
		/// </summary>
		public void CallBackPurchaseDiaShop()
		{
			ShopViewController shopController = UiNavigation.PushGameUi<ShopViewController>(BF_Enum.eGameUi.Shop_Ui, ShopViewController.GOODS.DIAMOND.ToString());
			shopController.Show();
		}

		/// <summary>
		/// 팝업이벤트 호출을 위해 만들어진 함수 입니다.
		/// 팝업 메인버튼에 사용 됨...
		/// </summary>
		public void CallBackPurchaseCompleted(int _buyCnt)
		{
			// The check also does the purchase: on success, currency has already been taken and
			// items already added when it returns true.
			if (IsCheckBuy_TackleBoxItem(m_currentIndex, _buyCnt))
			{
				string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");
				string desc = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Complete_TackleBox");

				switch (m_currentItemType)
				{
					case ITEM_TYPE.Lure:
						// The completion popup's main button is wired to ButtonUsingLureLineItem,
						// so confirming it equips the lure that was just bought.
						BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemCountBuyComplete, title, desc, m_currentIndex, ButtonUsingLureLineItem);
						RefreshLureItem();

						if (m_currentIndex >= 10000 && m_currentIndex < 20000)
						{
							Adbrix.AdbrixRetention("BUYw1Lure");
							Transform buyLureItem = RectTransforms[string.Format("Lure_Grid_World{0}", 1)].Find(
									string.Format("Lure_Item{0}", m_currentIndex)
								);
							buyLureItem.GetComponent<TackleBox_LureItem>().On_WearObj();
						}
						else if (m_currentIndex >= 20000 && m_currentIndex < 30000)
						{
							Adbrix.AdbrixRetention("BUYw2Lure");
							Transform buyLureItem = RectTransforms[string.Format("Lure_Grid_World{0}", 2)].Find(
									string.Format("Lure_Item{0}", m_currentIndex)
								);
							buyLureItem.GetComponent<TackleBox_LureItem>().On_WearObj();
						}
						else if (m_currentIndex >= 30000 && m_currentIndex < 40000)
						{
							Adbrix.AdbrixRetention("BUYw3Lure");
							Transform buyLureItem = RectTransforms[string.Format("Lure_Grid_World{0}", 3)].Find(
									string.Format("Lure_Item{0}", m_currentIndex)
								);
							buyLureItem.GetComponent<TackleBox_LureItem>().On_WearObj();
						}
						else if (m_currentIndex >= 40000 && m_currentIndex < 50000)
						{
							Adbrix.AdbrixRetention("BUYw4Lure");
							Transform buyLureItem = RectTransforms[string.Format("Lure_Grid_World{0}", 4)].Find(
									string.Format("Lure_Item{0}", m_currentIndex)
								);
							buyLureItem.GetComponent<TackleBox_LureItem>().On_WearObj();
						}
						break;

					case ITEM_TYPE.Line:
						BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemCountBuyComplete,
																					   title, desc, m_currentIndex, ButtonUsingLureLineItem);
						RefreshLineItem();
						if (m_currentIndex >= 400 && m_currentIndex < 500)
						{
							Adbrix.AdbrixRetention("BUYline");
							Transform buyLineBtn = RectTransforms["Line_Grid"].Find(
									string.Format("Line_Item{0}", m_currentIndex)
								);
							buyLineBtn.GetComponent<TackleBox_LineItem>().On_WearObj();
						}
						break;

					case ITEM_TYPE.Capsule:
						BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemCountBuyComplete, title, desc, m_currentIndex, ButtonUsingCapsuleItem);
						RefreshCapsuleItem();
						if (m_currentIndex >= 500 && m_currentIndex < 800)
						{
							Adbrix.AdbrixRetention("BUYcapsule");
							Transform buyCapsuleBtn = RectTransforms["Capsule_Grid"].Find(
									string.Format("Capsule_Item{0}", m_currentIndex)
								);
							buyCapsuleBtn.GetComponent<TackleBox_CapsuleItem>().On_WearObj();
						}
						break;
				}
				BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
			}
			//==============여기까지 구매를 성공 했을 경우
			else
			{
				string tuckleBoxBuyFailTitle = null;
				string tuckleBocBuyFailDesc = null;

				// m_popupPurchaseType is set only on some of the failure paths in
				// IsCheckBuy_TackleBoxItem. Otherwise it keeps the value from the previous
				// failure.
				switch (m_popupPurchaseType)
				{
					case POPUP_PURCHASE_FAIL_TYPE.Amount:
						tuckleBoxBuyFailTitle = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
						tuckleBocBuyFailDesc =
							BF_Singleton<BF_Localization>.Instance.GetTextPopup(
								"Popup_Item_Purchase_Fail_Amount_Max");
						BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, tuckleBoxBuyFailTitle, tuckleBocBuyFailDesc, null, null);
						break;

					case POPUP_PURCHASE_FAIL_TYPE.Cost:
						tuckleBoxBuyFailTitle = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
						switch (m_currentPriceType)
						{
							case BF_Enum.ePriceType.Gold:
								tuckleBocBuyFailDesc = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Gold_Insufficiency_Info");
								BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, tuckleBoxBuyFailTitle, tuckleBocBuyFailDesc, CallBackPurchaseGoldShop, null);

								break;
							case BF_Enum.ePriceType.Diamond:
								tuckleBocBuyFailDesc = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Info");
								BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, tuckleBoxBuyFailTitle, tuckleBocBuyFailDesc, CallBackPurchaseDiaShop, null);
								break;
							case BF_Enum.ePriceType.RewardVideo:
								break;
						}
						break;
				}
			}
		}

		/// <summary>
		/// 2018.01.25 Popup Upgrade 팝업에서 굳이 하나의 메소드가 아니라 2개로 나눈 이유 - Upgrade홀더의 CallBack함수와 구매성공 팝업호출에 대한 것을 혼동시키지 않기 위해서.
		/// </summary>
		public void CallBackUpgradeCompleted()
		{
			//구매에 성공시 DB정보 갱신.
			if (IsCheckBuy_TackleBoxItem(m_currentRodAndReelIndex))
			{
				string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Upgrade_L");
				string desc = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Upgrade_Complete");

				switch (m_currentItemType)
				{
					case ITEM_TYPE.Rod:
						BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemUpgrade(BF_Enum.ePopupType.ItemUpgradeComplete,
																						   title, desc, _inventoryVm.GetUseRod());
						RefreshRodItem();
						Adbrix.AdbrixRetention("BUYrod");
						break;
					case ITEM_TYPE.Reel:
						BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemUpgrade(BF_Enum.ePopupType.ItemUpgradeComplete,
																						   title, desc, _inventoryVm.GetUseReel());
						RefreshReelItem();
						Adbrix.AdbrixRetention("BUYreel");
						break;
				}
				BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

			}
			//==============여기까지 구매를 성공 했을 경우
			else
			{
				string tuckleBoxBuyFailTitle = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
				string tuckleBocBuyFailDesc =
					BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Gold_Insufficiency_Info");
				BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, tuckleBoxBuyFailTitle, tuckleBocBuyFailDesc, CallBackPurchaseGoldShop, null);
			}
		}

		#endregion
		#endregion

		#region 루어
		public void ButtonOpenFishView()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			RectTransforms["Lure_fish_response_popup"].gameObject.SetActive(true);
			
			// 커스텀 Back 설정
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(ButtonCloseFishView);

			SetSpawnFishView();
		}

		public void ButtonCloseFishView()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			
			// 커스텀 Back 해제
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonCloseFishView);
					
			DispawnFishView();
			RectTransforms["Lure_fish_response_popup"].gameObject.SetActive(false);
		}
		#endregion

		#region 물음표 버튼
		private void OpenQuestionMarkUi(QuestuonMark_Ui.QuestionMark_Contents mark)
		{
			
			QuestuonMark_Ui questionMarkVc =
				UiNavigation.PushContentPopup<QuestuonMark_Ui>("Questionmark_Ui", mark.ToString());
			questionMarkVc.Show();
		}

		public void ButtonQuestionMark_Lure()
		{
			OpenQuestionMarkUi(QuestuonMark_Ui.QuestionMark_Contents.Lure1);
		}

		public void ButtonQuestionMark_LurePop()
		{
			OpenQuestionMarkUi(QuestuonMark_Ui.QuestionMark_Contents.Lure2);
		}

		public void ButtonQuestionMark_LureRecommend()
		{
			OpenQuestionMarkUi(QuestuonMark_Ui.QuestionMark_Contents.Recommend);
		}

		public void ButtonQuestionMark_Line()
		{
			OpenQuestionMarkUi(QuestuonMark_Ui.QuestionMark_Contents.LineLength);
		}

		public void ButtonQuestionMark_Capsule()
		{
			OpenQuestionMarkUi(QuestuonMark_Ui.QuestionMark_Contents.Capsule1);
		}

		public void ButtonQuestionMark_CapsulePop()
		{
			OpenQuestionMarkUi(QuestuonMark_Ui.QuestionMark_Contents.Capsule2);
		}

		public void ButtonQuestionMark_Rod()
		{
			OpenQuestionMarkUi(QuestuonMark_Ui.QuestionMark_Contents.Rod);
		}

		public void ButtonQuestionMark_Reel()
		{
			OpenQuestionMarkUi(QuestuonMark_Ui.QuestionMark_Contents.Reel);
		}
		#endregion

		#region 구매 체크(버튼GameObject 활성화, 비활성화 체크) (Lure_LinePurchaseEnd; AD)
		/// <summary>
		/// Gold DB정보 입수(DB상의 Gold), Table정보 입수(구매가격 비교하여 bool 리턴하기)
		/// </summary>
		/// <param name="_index"></param>
		/// <param name="_buyCont"></param>
		/// <returns></returns>
		private bool IsCheckBuy_TackleBoxItem(int _index, int _buyCont = 0)
		{
			Dictionary<int, tbl_item> tableItemInfo = BF_Singleton<BF_Table>.Instance.GetTblItem();
			
			switch (m_currentPriceType)
			{
				case BF_Enum.ePriceType.Gold:
					switch (m_currentItemType)
					{
						case ITEM_TYPE.Lure:
							// Total cost is unit price times count. For example, a price of 300
							// gold with _buyCont 3 needs at least 900 gold.
							if (_playerVm.Gold.Value >= tableItemInfo[_index].priceGold * _buyCont)
							{
								// The stack limit counts the items already held. For example, with
								// 8 held, buyAmount 5, count 1 and stackAmount 10, the total is 8
								// + 5 = 13 > 10, so the purchase fails with Amount.
								if (_inventoryVm.GetLureAmount(_index) + (tableItemInfo[_index].buyAmount * _buyCont) > tableItemInfo[_index].stackAmount)
								{
									m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
									return false;
								}
								else
								{
									_playerVm.SubGold(tableItemInfo[_index].priceGold * _buyCont);
									_inventoryVm.AddItem(_index, (tableItemInfo[_index].buyAmount * _buyCont), ItemLearningLocation.PuchaseShop);
									return true;
								}
							}
							else
							{
								m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
								return false;
							}
						case ITEM_TYPE.Line:
							if (_playerVm.Gold.Value >= tableItemInfo[_index].priceGold * _buyCont)
							{
								if (_inventoryVm.GetLineAmount(_index) + (tableItemInfo[_index].buyAmount * _buyCont) > tableItemInfo[_index].stackAmount)
								{
									m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
									return false;
								}
								else
								{
									_playerVm.SubGold(tableItemInfo[_index].priceGold * _buyCont);
									_inventoryVm.AddItem(_index, (tableItemInfo[_index].buyAmount * _buyCont), ItemLearningLocation.PuchaseShop);
									return true;
								}
							}
							else
							{
								m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
								return false;
							}
						case ITEM_TYPE.Rod:
							// The upgrade price is read from the next level's table entry, _index
							// + 1. That entry must exist, or the dictionary lookup throws.
							if (_playerVm.Gold.Value >= tableItemInfo[_index + 1].priceGold)
							{
								_playerVm.SubGold(tableItemInfo[_index + 1].priceGold);
								_inventoryVm.SetUseRod(_index + 1);
								_playerVc.ChangeRod(_index + 1);

								Adbrix.AdbrixRetention("CHANGEgear");
								return true;
							}
							else
							{
								m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
								return false;
							}
						case ITEM_TYPE.Reel:
							if (_playerVm.Gold.Value >= tableItemInfo[_index + 1].priceGold)
							{
								_playerVm.SubGold(tableItemInfo[_index + 1].priceGold);

								_inventoryVm.SetUseReel(_index + 1);
								_playerVc.ChangeReel(_index + 1);

								Adbrix.AdbrixRetention("CHANGEgear");
								return true;
							}
							else
							{
								m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
								return false;
							}
						case ITEM_TYPE.Capsule:
							// For capsules, items are added inside each band check and the gold is
							// subtracted once afterwards. A stack-limit failure returns before any
							// gold is taken.
							if (_playerVm.Gold.Value >= tableItemInfo[_index].priceGold * _buyCont)
							{
								//AttackCapsule
								if (_index >= 500 && _index < 600)
								{
									if (_inventoryVm.GetItemAttackCapsule(_index) != null)
									{
										if (_inventoryVm.GetItemAttackCapsule(_index).itemCount + (tableItemInfo[_index].buyAmount * _buyCont)
											> tableItemInfo[_index].stackAmount)
										{
											m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
											return false;
										}
									}
									_inventoryVm.AddItem(_index, (tableItemInfo[_index].buyAmount * _buyCont), ItemLearningLocation.PuchaseShop);
								}

								//SpeedCapsule
								if (_index >= 600 && _index < 700)
								{
									if (_inventoryVm.GetItemSpeedCapsule(_index) != null)
									{
										if (_inventoryVm.GetItemSpeedCapsule(_index).itemCount + (tableItemInfo[_index].buyAmount * _buyCont)
											> tableItemInfo[_index].stackAmount)
										{
											m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
											return false;
										}
									}
									_inventoryVm.AddItem(_index, (tableItemInfo[_index].buyAmount * _buyCont), ItemLearningLocation.PuchaseShop);
								}

								//ExpCapsule
								if (_index >= 700 && _index < 800)
								{
									if (_inventoryVm.GetItemExpCapsule(_index) != null)
									{
										if (_inventoryVm.GetItemExpCapsule(_index).itemCount + (tableItemInfo[_index].buyAmount * _buyCont)
											> tableItemInfo[_index].stackAmount)
										{
											m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
											return false;
										}
									}
									_inventoryVm.AddItem(_index, (tableItemInfo[_index].buyAmount * _buyCont), ItemLearningLocation.PuchaseShop);
								}
								_playerVm.SubGold(tableItemInfo[_index].priceGold * _buyCont);

								return true;
							}
							else
							{
								m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
								return false;
							}
					}
					break;
				case BF_Enum.ePriceType.Diamond:
					switch (m_currentItemType)
					{
						case ITEM_TYPE.Lure:
							//이부분의 if문을 그냥 엘스로 처리 했었는데 루어를 무료구매 할 경우 그대로 처리되는 결과 발생.
							if (_playerVm.IsEnoughDiamond(tableItemInfo[_index].priceDiamond * _buyCont))
							{
								if (_inventoryVm.GetLureAmount(_index) + (tableItemInfo[_index].buyAmount * _buyCont)
									> tableItemInfo[_index].stackAmount)
								{
									m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
									return false;
								}
								else
								{
									_playerVm.SubDiamond(tableItemInfo[_index].priceDiamond * _buyCont);
									_inventoryVm.AddItem(_index, (tableItemInfo[_index].buyAmount * _buyCont), ItemLearningLocation.PuchaseShop);
									return true;
								}
							}
							else
							{
								m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
								return false;
							}
						case ITEM_TYPE.Line:
							// The diamond line, rod and reel cases only check the balance. They
							// neither charge nor grant anything, and they do not set
							// m_popupPurchaseType.
							if (_playerVm.IsEnoughDiamond(tableItemInfo[_index].priceDiamond))
							{
								return true;
							}
							else
							{
								return false;
							}
						case ITEM_TYPE.Rod:
							if (_playerVm.IsEnoughDiamond(tableItemInfo[_index].priceDiamond))
							{
								return true;
							}
							else
							{
								return false;
							}
						case ITEM_TYPE.Reel:
							if (_playerVm.IsEnoughDiamond(tableItemInfo[_index].priceDiamond))
							{
								return true;
							}
							else
							{
								return false;
							}
						case ITEM_TYPE.Capsule:
							if (_playerVm.IsEnoughDiamond(tableItemInfo[_index].priceDiamond * _buyCont))
							{
								//AttackCapsule
								if (_index >= 500 && _index < 600)
								{
									if (_inventoryVm.GetItemAttackCapsule(_index) != null)
									{
										if (_inventoryVm.GetItemAttackCapsule(_index).itemCount + (tableItemInfo[_index].buyAmount * _buyCont)
											> tableItemInfo[_index].stackAmount)
										{
											m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
											return false;
										}
									}
									_inventoryVm.AddItem(_index, (tableItemInfo[_index].buyAmount * _buyCont), ItemLearningLocation.PuchaseShop);
								}

								//SpeedCapsule
								if (_index >= 600 && _index < 700)
								{
									if (_inventoryVm.GetItemSpeedCapsule(_index) != null)
									{
										if (_inventoryVm.GetItemSpeedCapsule(_index).itemCount + (tableItemInfo[_index].buyAmount * _buyCont)
											> tableItemInfo[_index].stackAmount)
										{
											m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
											return false;
										}
									}
									_inventoryVm.AddItem(_index, (tableItemInfo[_index].buyAmount * _buyCont), ItemLearningLocation.PuchaseShop);
								}

								//ExpCapsule
								if (_index >= 700 && _index < 800)
								{
									if (_inventoryVm.GetItemExpCapsule(_index) != null)
									{
										if (_inventoryVm.GetItemExpCapsule(_index).itemCount + (tableItemInfo[_index].buyAmount * _buyCont)
											> tableItemInfo[_index].stackAmount)
										{
											m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Amount;
											return false;
										}
									}
									_inventoryVm.AddItem(_index, (tableItemInfo[_index].buyAmount * _buyCont), ItemLearningLocation.PuchaseShop);
								}
								_playerVm.SubDiamond(tableItemInfo[_index].priceDiamond * _buyCont);

								return true;
							}
							else
							{
								m_popupPurchaseType = POPUP_PURCHASE_FAIL_TYPE.Cost;
								return false;
							}
					}
					break;
			}
			// This is reached for price types other than gold or diamond, and for item types that
			// have no case in the inner switch.
			return false;
		}
		#endregion

		#region 루어(1/4).
		//루어 Index, 월드맵 텍스트 변수 cs파일 내부에 사용하기 편하도록 해야 하는데 루어 라인 낚시대 등의 m_currentIndex와 충돌 가능성 있음.
		public void RefreshLureItem()
		{
			LoadLurePopupInfo(m_currentIndex);
			m_refreshCnt();
		}

		public void RefreshLineItem()
		{
			LoadLinePopupInfo(m_currentIndex);
			m_refreshCnt();
		}

		public void RefreshRodItem()
		{
			SetRodBox();
		}

		public void RefreshReelItem()
		{
			SetReelBox();
		}

		public void RefreshCapsuleItem()
		{
			LoadCapsulePopupInfo(m_currentIndex);
			m_refreshCnt();
			SetCurrentEqipmentCapsule();
		}

		//루어 - 아이템을 클릭할때에는 이벤트 별로 총 네가지의 인수가 필요함 (지금 클릭한 아이템의 Index, 아이템 잠금 여부, 선택 아이템, 새로고침).
		//선택 아이템 메서드는 루어의 경우 루어아이템 이외에 이펙트의 루어아이템도 사용하여 처리.
		public void LureItemClickEvent(int _index, bool _isLock, Action _CallbackSelectItem = null, Action _callsbackRefresh = null)
		{
			m_currentIndex = _index;
			m_isLock = _isLock;

			//혹시 모르니 기존에 세팅된 m_refreshCnt가 있다면 초기화 시키고 다시 처리.
			if (m_refreshCnt != null)
			{
				m_refreshCnt = null;
			}

			m_refreshCnt = _callsbackRefresh;

			//m_PrevIndex를 통해 이전 선택 아이템이 없는 경우 최초의 클릭을 의미 없다면 Else문으로.
			if (m_PrevIndex == 0)
			{
				LoadLurePopupInfo(_index);

				//_CallbackSelectItem = 팝업 뜬 상태에서 선택한 아이템을 중복으로 클릭했다면 무시하고 새로운 아이템일 경우 만들어져있던 OffWidget와 교체.
				m_prevSelectItem = _CallbackSelectItem;
				SetSpawnLuer(_index);
			}
			else
			{
				//이전 아이템과 선택한 아이템이 다를 경우.
				if (m_currentIndex != m_PrevIndex)
				{
					LoadLurePopupInfo(_index, _CallbackSelectItem);
					// m_lureTrans is not cleared after despawning, because SetSpawnLuer replaces
					// it straight away.
					if (m_lureTrans != null)
					{	//새로고침.
						m_lureTrans.transform.position = Vector3.zero;
						BF_Singleton<BF_PoolManager>.Instance.DespawnLure(m_lureTrans);
					}
					SetSpawnLuer(_index);
				}
			}
		}

		//라인 - 아이템
		public void LineItemClickEvent(int _index, Action _CallbackSelectItem = null, Action _callbackRefresh = null)
		{
			m_currentIndex = _index;

			if (m_refreshCnt != null)
			{
				m_refreshCnt = null;
			}
			m_refreshCnt = _callbackRefresh;

			// Lines and capsules reload the info even when the same item is clicked again, unlike
			// lures.
			if (m_PrevIndex == 0 || (m_currentIndex == m_PrevIndex))
			{
				LoadLinePopupInfo(_index);
				m_prevSelectItem = _CallbackSelectItem;
			}
			else if (m_currentIndex != m_PrevIndex)
			{
				LoadLinePopupInfo(_index, _CallbackSelectItem);
			}
		}

		/// <summary>
		/// 캡슐-아이템(아이템 클릭 이벤트, 아이템 정보 로드, 팝업 해제 콜백)
		/// </summary>
		public void CapsuleItemClickEvent(int _index, Action _CallbackSelectItem = null, Action _callbackRefresh = null)
		{
			m_currentIndex = _index;

			if (m_refreshCnt != null)
			{
				m_refreshCnt = null;
			}
			m_refreshCnt = _callbackRefresh;

			if (m_PrevIndex == 0 || (m_currentIndex == m_PrevIndex))
			{
				LoadCapsulePopupInfo(_index);
				m_prevSelectItem = _CallbackSelectItem;
			}
			else if (m_currentIndex != m_PrevIndex)
			{
				LoadCapsulePopupInfo(_index, _CallbackSelectItem);
			}
		}

		/// <summary>
		/// 루어 - 루어 패널에 들어갈 아이템 생성
		/// </summary>
		/// <param name="_index">인덱스(int)</param>
		private void SetSpawnLuer(int _index)
		{
			// The anchor rotation is reset on every spawn, because TackleBox_LureTouch is given
			// this anchor as the lure's parent transform.
			m_lure3dModelAnchor.localRotation = Quaternion.Euler(-17.829f, 110f, 0f);
			// 3D Lure 오브젝트
			Transform lure = BF_Singleton<BF_PoolManager>.Instance.SpawnLure(_index);
			lure.SetParent(m_lure3dModelAnchor);
			lure.localPosition = new Vector3(0f, 0.017f, 0.1f);
			lure.localRotation = Quaternion.identity;
			lure.localScale = Vector3.one;
			lure.GetComponentInChildren<Animation>().Play("Lure_Swim");

			// 루어 이펙트 이펙트 아이템들의 연결
			m_lureTrans = lure;
			m_lureTouchScipt.m_lureTrans = m_lureTrans;
			m_lureTouchScipt.m_lureParentTrans = m_lure3dModelAnchor;
		}

		/// <summary>
		/// 루어-드래그X, 아이템 클릭시 선택한 아이템의 정보 팝업에 데이터 표시
		/// </summary>
		/// <param name="_index"></param>
		/// <param name="_nextSelectItem"></param>
		private void LoadLurePopupInfo(int _index, Action _nextSelectItem = null)
		{
			tbl_item lureInfo = BF_Singleton<BF_Table>.Instance.GetTblItem(_index);

			//루어 이펙트의 제목
			Labels["LureLine_Item_Name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", _index));

			//루어 이펙트의 가지고 있는 개수
			if (_inventoryVm.GetLureAmount(_index) > 0)
			{
				Labels["LureLine_Possession_Count_Text"].text = "  X  " + _inventoryVm.GetLureAmount(_index);
			}
			else
			{
				Labels["LureLine_Possession_Count_Text"].text = "  X  " + 0;
			}
			Labels["Lure_Action_detail_Text"].text = "X" + lureInfo.lureActionCount.ToString();

			//admob값을 가지고 있지 않는 루어의 구매 시에도 else를 타도록 index로 비교.
			//아이템 정보 패널 구매 관련.
			if (lureInfo.index == 10000)
			{
				//이 부붙의 Diamond, Gold 버튼 사용 필요 없음
				RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(false);
				RectTransforms["Button_buy_Lure_Dia"].gameObject.SetActive(false);
				RectTransforms["Button_buy_Lure_Gold"].gameObject.SetActive(false);

				//무료 버튼만 사용
				RectTransforms["Button_buy_Lure_Free"].gameObject.SetActive(true);
				RectTransforms["Lure_Admob"].gameObject.SetActive(true);

				//구매가능 버튼이지만 구매 제한시간이 아직 지나지 않았을 경우 사용
				if (m_isCheckRepuchaseLure == false)
				{
					Labels["Lure_Admob_time_Text"].text = GetRePuchaseTimeLure();
					Buttons["Button_buy_Lure_Free"].interactable = true;
				}
				else
				{
					//제한시간 안지났을때 사용
					Buttons["Button_buy_Lure_Free"].interactable = false;
				}
			}
			//루어 - 광고버튼, 다이아버튼, 골드버튼 Off하고 쓸때는 킴.
			else
			{
				RectTransforms["Lure_Admob"].gameObject.SetActive(false);
				// A diamond price of 0 means the lure is sold for gold. Any nonzero diamond price
				// shows only the diamond button.
				if (lureInfo.priceDiamond == 0)
				{
					//Gold 버튼
					RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(false);
					RectTransforms["Button_buy_Lure_Dia"].gameObject.SetActive(false);
					RectTransforms["Button_buy_Lure_Gold"].gameObject.SetActive(true);
					RectTransforms["Button_buy_Lure_Free"].gameObject.SetActive(false);

					Labels["buy_Lure_Item_Price_Text_Gold"].text = lureInfo.priceGold.ToString();
					if (m_isLock)//m_isLock = 아이템 구매가능 여부.
					{
						RectTransforms["Button_buy_Lure_Gold"].GetComponent<Button>().interactable = true;
					}
					else
					{
						RectTransforms["Button_buy_Lure_Gold"].GetComponent<Button>().interactable = false;
					}
				}
				else
				{
					//Diamond 버튼
					RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(false);
					RectTransforms["Button_buy_Lure_Gold"].gameObject.SetActive(false);
					RectTransforms["Button_buy_Lure_Dia"].gameObject.SetActive(true);
					Labels["Button_buy_Lure_Item_Price_Text_Dia"].text = lureInfo.priceDiamond.ToString();
					RectTransforms["Button_buy_Lure_Free"].gameObject.SetActive(false);
					if (m_isLock)
					{
						RectTransforms["Button_buy_Lure_Dia"].GetComponent<Button>().interactable = true;
					}
					else
					{
						RectTransforms["Button_buy_Lure_Dia"].GetComponent<Button>().interactable = false;
					}
				}
			}

			//루어 정보 텍스트 출력.
			int[] tempLst = new int[lureInfo.fishFavor.Length];
			for (int i = 0; i < lureInfo.fishFavor.Length; ++i)
			{
				tempLst[i] = lureInfo.fishFavor[i];
			}
			//루어 크기 타입별 표기.
			switch (lureInfo.sizeType)
			{
				case 1:
					Labels["LureLine_Item_Detal_Text"].text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Detail_Lure_Small"), m_currentWorldText)
						+ "\n" +
						string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Small"), tempLst[0] * 0.01f);
					Labels["Lure_response_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_SmallFish_L");
					Labels["Lure_response_detail_Text"].text = (tempLst[0] * 0.01f).ToString() + "%";

					Labels["Lure_fishview_fishgroup_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_SmallFish_L");
					Sprites["Lure_fishview_icon"].sprite = Resources.Load<Sprite>("Texture/UI/LureType/LureType_S");
					break;
				case 2:
					Labels["LureLine_Item_Detal_Text"].text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Detail_Lure_Medium"), m_currentWorldText)
						+ "\n" +
						string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Medium"), tempLst[0] * 0.01f);
					Labels["Lure_response_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_MediumFish_L");
					Labels["Lure_response_detail_Text"].text = (tempLst[0] * 0.01f).ToString() + "%";

					Labels["Lure_fishview_fishgroup_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_MediumFish_L");
					Sprites["Lure_fishview_icon"].sprite = Resources.Load<Sprite>("Texture/UI/LureType/LureType_M");
					break;
				case 3:
					Labels["LureLine_Item_Detal_Text"].text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Detail_Lure_Large"), m_currentWorldText)
						+ "\n" +
						string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Large"), tempLst[0] * 0.01f);
					Labels["Lure_response_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LargeFish_L");
					Labels["Lure_response_detail_Text"].text = (tempLst[0] * 0.01f).ToString() + "%";

					Labels["Lure_fishview_fishgroup_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LargeFish_L");
					Sprites["Lure_fishview_icon"].sprite = Resources.Load<Sprite>("Texture/UI/LureType/LureType_L");
					break;
				case 4:
					Labels["LureLine_Item_Detal_Text"].text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Detail_Lure_Boss"), m_currentWorldText)
						+ "\n" +
						string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_Option_Lure_Boss"), tempLst[0] * 0.01f);
					Labels["Lure_response_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommonFish("CommonFish_Type_Boss_L");
					Labels["Lure_response_detail_Text"].text = (tempLst[0] * 0.01f).ToString() + "%";

					Labels["Lure_fishview_fishgroup_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommonFish("CommonFish_Type_Boss_L");
					Sprites["Lure_fishview_icon"].sprite = Resources.Load<Sprite>("Texture/UI/LureType/LureType_Boss");
					break;
			}

			// This must be updated before the swap below. Otherwise the next click compares
			// against a stale index and reloads as if it were the first click.
			m_PrevIndex = _index;

			if (_nextSelectItem != null)
			{
				// With a new selection callback, the previous one is called first and then
				// replaced. This assumes m_prevSelectItem is not null here, which holds after the
				// first click stored it.
				m_prevSelectItem();
				m_prevSelectItem = null;
				m_prevSelectItem = _nextSelectItem;
			}
		}

		/// <summary>
		/// 라인 - 아이템 디테일 텍스트 부분에 입력되 데이터
		/// </summary>
		/// <param name="_index"></param>
		/// <param name="_nextSelectItem"></param>
		private void LoadLinePopupInfo(int _index, Action _nextSelectItem = null)
		{
			tbl_item LineInfo = BF_Singleton<BF_Table>.Instance.GetTblItem(_index);

			//라인 텍스처
			Textures["LureLine_Popup_Item_Frame"].texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_Line_thum{0}", _index)) as Texture2D;

			//라인 텍스트
			Labels["LureLine_Item_Name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", _index));

			//개수 텍스트
			if (_inventoryVm.GetLineAmount(_index) > 0)
			{
				Labels["LureLine_Possession_Count_Text"].text = "  X  " + _inventoryVm.GetLineAmount(_index);
			}
			else
			{
				Labels["LureLine_Possession_Count_Text"].text = "  X  " + 0;
			}

			//라인 디테일 텍스트
			Labels["LureLine_Item_Detal_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M")
													  + " + " + BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(LineInfo.range, BB_GlobalData.curUnitLength))
													  + BB_GlobalData.curUnitLength.ToString();

			//라인4
			if (LineInfo.index == 400)
			{
				RectTransforms["Button_buy_Line_Free"].gameObject.SetActive(true);
				RectTransforms["Line_Admob"].gameObject.SetActive(true);
				RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(false);

				if (m_isCheckRepuchaseLine == false)
				{
					Labels["Line_Admob_time_Text"].text = GetRePuchaseTimeLine();
					Buttons["Button_buy_Line_Free"].interactable = true;
				}
				else
				{
					Buttons["Button_buy_Line_Free"].interactable = false;
				}
			}
			//라인4 제외
			else if (LineInfo.priceDiamond == 0)
			{
				RectTransforms["Button_buy_Lure_Dia"].gameObject.SetActive(false);
				RectTransforms["Button_buy_Lure_Gold"].gameObject.SetActive(false);
				RectTransforms["Button_buy_Line_Free"].gameObject.SetActive(false);
				RectTransforms["Line_Admob"].gameObject.SetActive(false);
				RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(true);

				Labels["Button_buy_Line_Item_Price_Text_Gold"].text = LineInfo.priceGold.ToString();
			}

			m_PrevIndex = _index;

			if (_nextSelectItem != null)
			{
				m_prevSelectItem();
				m_prevSelectItem = null;
				m_prevSelectItem = _nextSelectItem;
			}
		}

		/// <summary>
		/// 캡슐 - 아이템 클릭 이벤트로 넘어옴.
		/// </summary>
		/// <param name="_index"></param>
		/// <param name="_nextSelectItem"></param>
		private void LoadCapsulePopupInfo(int _index, Action _nextSelectItem = null)
		{
			tbl_item CapsuleInfo = BF_Singleton<BF_Table>.Instance.GetTblItem(_index);

			//텍스쳐 처리
			Textures["Capsule_Popup_Item_Frame"].texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _index)) as Texture2D;

			//캡슐 이름 출력(테이블 경유)
			Labels["Capsule_Item_Name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", _index));

			//캡슐 옵션 출력(테이블 경유)
			//캡슐의 경우 VM을 통해 캡슐 타입별(Attack, Speed, Exp)데이터의 개별 리스트를 보유하고 있어야 함.
			if (_index >= 500 && _index < 600)
			{
				Labels["Capsule_Item_Detal_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L")
														 + " + " + CapsuleInfo.attackUp * 100 + "%";

				//개수 출력(보유중인 수량 출력, 미보유 시 0)
				if (_inventoryVm.GetItemAttackCapsule(_index) != null && _inventoryVm.GetItemAttackCapsule(_index).itemCount != 0)
				{
					Labels["Capsule_Possession_Count_Text"].text = "  X  " + _inventoryVm.GetItemAttackCapsule(_index).itemCount.ToString();
				}
				else
				{
					Labels["Capsule_Possession_Count_Text"].text = "  X  " + 0;
				}
			}

			if (_index >= 600 && _index < 700)
			{
				Labels["Capsule_Item_Detal_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_M")
														 + " + " + CapsuleInfo.speedUp * 100 + "%";

				if (_inventoryVm.GetItemSpeedCapsule(_index) != null && _inventoryVm.GetItemSpeedCapsule(_index).itemCount != 0)
				{
					Labels["Capsule_Possession_Count_Text"].text = "  X  " + _inventoryVm.GetItemSpeedCapsule(_index).itemCount.ToString();
				}
				else
				{
					Labels["Capsule_Possession_Count_Text"].text = "  X  " + 0;
				}
			}

			if (_index >= 700 && _index < 800)
			{
				Labels["Capsule_Item_Detal_Text"].text = "XP + " + CapsuleInfo.expUp * 100 + "%";

				if (_inventoryVm.GetItemExpCapsule(_index) != null && _inventoryVm.GetItemExpCapsule(_index).itemCount != 0)
				{
					Labels["Capsule_Possession_Count_Text"].text = "  X  " + _inventoryVm.GetItemExpCapsule(_index).itemCount.ToString();
				}
				else
				{
					Labels["Capsule_Possession_Count_Text"].text = "  X  " + 0;
				}
			}

			//캡슐 구매 관련
			if (CapsuleInfo.priceDiamond == 0)
			{
				RectTransforms["Button_buy_Capsule_Dia"].gameObject.SetActive(false);
				RectTransforms["Button_buy_Capsule_Gold"].gameObject.SetActive(true);

				Labels["buy_Capsule_Item_Price_Text_Gold"].text = CapsuleInfo.priceGold.ToString();
			}
			else
			{
				RectTransforms["Button_buy_Capsule_Gold"].gameObject.SetActive(false);
				RectTransforms["Button_buy_Capsule_Dia"].gameObject.SetActive(true);

				Labels["buy_Capsule_Item_Price_Text_Dia"].text = CapsuleInfo.priceDiamond.ToString();
			}

			m_PrevIndex = _index;

			if (_nextSelectItem != null)
			{
				m_prevSelectItem();
				m_prevSelectItem = null;
				m_prevSelectItem = _nextSelectItem;
			}
		}

		private string[] SetParsingData(string _data)
		{
			string[] tempStr = _data.Split(new char[2] { '[', ']' });
			return tempStr;
		}

		/// <summary>
		/// 타클박스의 루어 오픈
		/// </summary>
		/// <param name="_worldMapIndex">맵의 인덱스</param>
		/// <param name="_url">캠프신에서 호출해줄 때 전달하는 URI 값을 인수로 받아옴. 다른 신에서 컴퍼스로 갈때 null</param>
		private void OpenLureBox(int _worldMapIndex, string _url)
		{
			RectTransforms["TackleBox_LureLine"].gameObject.SetActive(true);
			RectTransforms["Lure_List"].gameObject.SetActive(true);
			RectTransforms["Line_List"].gameObject.SetActive(false);

			RectTransforms["Lure_response"].gameObject.SetActive(true);
			RectTransforms["Lure_thumbnail"].gameObject.SetActive(true);
			RectTransforms["Lure_Popup_help"].gameObject.SetActive(true);
			RectTransforms["Lure_Action"].gameObject.SetActive(true);
			RectTransforms["Button_Lure_fishview"].gameObject.SetActive(true);

			Labels["Lure_fishview_worldname_Text"].text = m_currentWorldText;
			//어떤 맵의 정보인지 처리해 주는 중요한 역할.
			m_currentWorldMapIndex = _worldMapIndex;
			SetLureBox(_worldMapIndex);

			//월드 맵(스크롤) 위치 조정
			int worldIndex = _worldMapIndex / 10000 - 1;
			m_lureScrollRect.content = m_lureWorldGrid[worldIndex].GetComponent<RectTransform>();
			// A null URL, as sent by ButtonLureBox, is stored as the open world's Lure_map.
			if (_url == null)
			{
				UiNavigation.SetUriInCurrentGameUi((URI.Lure_map1 + worldIndex).ToString());
			}
			else
			{
				UiNavigation.SetUriInCurrentGameUi(_url);
			}
			
			// 커스텀 Back 설정
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(CloseLureBox);
		}

		private void CloseLureBox()
		{
			RectTransforms["TackleBox_LureLine"].gameObject.SetActive(false);
			RectTransforms["Lure_List"].gameObject.SetActive(false);
			RectTransforms["LureLine_Title_Prev"].gameObject.SetActive(false);
			RectTransforms["LureLine_Title_Next"].gameObject.SetActive(false);

			RectTransforms["Lure_thumbnail"].gameObject.SetActive(false);
			RectTransforms["Button_buy_Lure_Gold"].gameObject.SetActive(false);
			RectTransforms["Button_buy_Lure_Dia"].gameObject.SetActive(false);
			RectTransforms["Button_buy_Lure_Free"].gameObject.SetActive(false);
			RectTransforms["Lure_Admob"].gameObject.SetActive(false);

			RectTransforms["Button_Lure_fishview"].gameObject.SetActive(false);
			RectTransforms["Lure_response"].gameObject.SetActive(false);
			RectTransforms["Lure_Action"].gameObject.SetActive(false);

			// 루어 아이템을 원래 위치로 되돌려주고 스폰풀에서 비활성화.
			if (m_lureTrans != null)
			{
				m_lureTrans.transform.position = Vector3.zero;
				BF_Singleton<BF_PoolManager>.Instance.DespawnLure(m_lureTrans);
				m_lureTrans = null;
			}

			// 커스텀 Back 해제
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(CloseLureBox);
			
			OpenTakcleList();
			// Both indices are reset, so the next lure click is treated as the first click and the
			// next open falls back to the world's first lure.
			m_PrevIndex = 0;
			m_currentIndex = 0;

			// The fish view is always closed here. That also unregisters its back event and
			// returns any pooled fish.
			ButtonCloseFishView();
		}

		private void SetLureBox(int _worldMapIndex)
		{
			RectTransforms["LureLine_Title_Prev"].gameObject.SetActive(true);
			RectTransforms["LureLine_Title_Next"].gameObject.SetActive(true);
			SetLureList(_worldMapIndex);
		}

		/// <summary>
		/// 루어 - 맵Index 조건문 통해 RectTransform  Grid에 'Lure_Item{index}' 이름 검색,
		/// 4개의 월드맵에 있는  12개의  각각의 룰어 아이템 보유여부 따라 구분 동작
		/// </summary>
		/// <param name="_worldMapIndex"></param>
		private void SetLureList(int _worldMapIndex)
		{
			//QuestFlag 로직이 넘어올 경우를 대비 처리.
			Dictionary<int, tbl_item> lure = BF_Singleton<BF_Table>.Instance.GetTblItem();
			foreach (var item in lure)
			{
				// Every lure in the table is placed on its world's grid, and items that already
				// exist are refreshed instead of created again, so reopening does not duplicate
				// them.
				if (item.Key >= 10000 && item.Key < 20000)
				{
					int mapIndex = 1;
					if (RectTransforms["Lure_Grid_World" + mapIndex].Find(string.Format("Lure_Item{0}", item.Key)) != null)
					{
						SetLureItemObj(mapIndex, item.Value);
					}
					else
					{
						CreateLureObj(mapIndex, item.Value);
					}
				}
				if (item.Key >= 20000 && item.Key < 30000)
				{
					int mapIndex = 2;
					if (RectTransforms["Lure_Grid_World" + mapIndex].Find(string.Format("Lure_Item{0}", item.Key)) != null)
					{
						SetLureItemObj(mapIndex, item.Value);
					}
					else
					{
						CreateLureObj(mapIndex, item.Value);
					}
				}
				if (item.Key >= 30000 && item.Key < 40000)
				{
					int mapIndex = 3;
					if (RectTransforms["Lure_Grid_World" + mapIndex].Find(string.Format("Lure_Item{0}", item.Key)) != null)
					{
						SetLureItemObj(mapIndex, item.Value);
					}
					else
					{
						CreateLureObj(mapIndex, item.Value);
					}
				}
				if (item.Key >= 40000 && item.Key < 50000)
				{
					int mapIndex = 4;
					if (RectTransforms["Lure_Grid_World" + mapIndex].Find(string.Format("Lure_Item{0}", item.Key)) != null)
					{
						SetLureItemObj(mapIndex, item.Value);
					}
					else
					{
						CreateLureObj(mapIndex, item.Value);
					}
				}
			}
			// Without a remembered selection, the item named after the map index itself (for
			// example Lure_Item20000) is selected as that world's first lure, so each world needs
			// a lure whose index equals its map index.
			if (m_currentIndex == 0)
			{
				// The grid number is the map index / 10000, which is 1-based, unlike the 0-based
				// m_lureWorldGrid slot used by SetLureGrid.
				Transform tmp = RectTransforms[string.Format("Lure_Grid_World{0}", _worldMapIndex / 10000)].Find(string.Format("Lure_Item{0}", _worldMapIndex));
				tmp.GetComponent<TackleBox_LureItem>().FirstLureItemSelect();
			}
			else
			{
				Transform tmp = RectTransforms[string.Format("Lure_Grid_World{0}", _worldMapIndex / 10000)].Find(string.Format("Lure_Item{0}", m_currentIndex));
				tmp.GetComponent<TackleBox_LureItem>().FirstLureItemSelect();
			}
			Labels["LureLine_Title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", _worldMapIndex));

			SetLureGrid(_worldMapIndex / 10000 - 1);
			SetLureEmptyObj();
		}

		private void CreateLureObj(int _name, tbl_item _lureInfo)
		{
			GameObject emptyObj = CreateChild(RectTransforms["Lure_Grid_World" + _name].gameObject, m_lureItem);
			emptyObj.SetActive(true);

			emptyObj.name = string.Format("Lure_Item{0}", _lureInfo.index);

			bool isLockObj = _stageVm.GetStageUnlock(_lureInfo.needLevel);
			emptyObj.GetComponent<TackleBox_LureItem>().Set_info(_lureInfo.index, isLockObj);
			emptyObj.GetComponent<TackleBox_LureItem>().CallBackPrevItemClose();
			if (_lureInfo.index == _inventoryVm.GetUseLure())
			{
				emptyObj.GetComponent<TackleBox_LureItem>().On_UseObj();
				m_prevLureUseItem = emptyObj.GetComponent<TackleBox_LureItem>();
			}
			else
			{
				emptyObj.GetComponent<TackleBox_LureItem>().Off_UseObj();
			}
			if (isLockObj == true)
			{
				emptyObj.GetComponent<TackleBox_LureItem>().Off_LockObj();
			}
			else
			{
				emptyObj.GetComponent<TackleBox_LureItem>().On_LockObj();
			}

			SetLureRedMarkNotificationIcon(emptyObj.transform, _lureInfo.index);
		}

		private void SetLureItemObj(int _name, tbl_item _lureInfo)
		{
			Transform tmp = RectTransforms["Lure_Grid_World" + _name].Find(string.Format("Lure_Item{0}", _lureInfo.index));
			bool isLockObj = _stageVm.GetStageUnlock(_lureInfo.needLevel);
			tmp.GetComponent<TackleBox_LureItem>().Set_info(_lureInfo.index, isLockObj);
			tmp.GetComponent<TackleBox_LureItem>().CallBackPrevItemClose();
			if (_lureInfo.index == _inventoryVm.GetUseLure())
			{
				tmp.GetComponent<TackleBox_LureItem>().On_UseObj();
				m_prevLureUseItem = tmp.GetComponent<TackleBox_LureItem>();
			}
			else
			{
				tmp.GetComponent<TackleBox_LureItem>().Off_UseObj();
			}
			if (isLockObj == true)
			{
				tmp.GetComponent<TackleBox_LureItem>().Off_LockObj();
			}
			else
			{
				tmp.GetComponent<TackleBox_LureItem>().On_LockObj();
			}

			SetLureRedMarkNotificationIcon(tmp, _lureInfo.index);
		}

		//그리드의 빈 칸을 빈 아이템으로 채워주는 부분.
		private void SetLureEmptyObj()
		{
			// Empty placeholders pad each grid so that its child count fits rows of three. World 1
			// pads on remainders 0 and 2, and the other worlds on remainders 1 and 2.
			int emptyCount = 1;
			for (int worldListIndex = 1; worldListIndex < 5; worldListIndex++)
			{
				if (worldListIndex == 1)
				{
					if (RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].childCount % 3 == 0)
					{
						if (RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].Find(string.Format("Empty_Item{0}", emptyCount)) != null)
						{
							Transform emptyObjItem = RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].Find(
									string.Format("Empty_Item{0}", emptyCount)
								);
							emptyObjItem.gameObject.SetActive(true);
						}
						else
						{
							GameObject emptyObj = CreateChild(RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].gameObject, m_emptyItem);
							emptyObj.SetActive(true);

							emptyObj.name = string.Format("Empty_Item{0}", emptyCount);
							++emptyCount;
						}
					}
					else if (RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].childCount % 3 == 2)
					{
						for (int addCount = 0; addCount < 2; addCount++)
						{
							if (RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].Find(string.Format("Empty_Item{0}", emptyCount)) != null)
							{
								Transform emptyObjItem01 = RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].Find(
										string.Format("Empty_Item{0}", emptyCount)
									);
								emptyObjItem01.gameObject.SetActive(true);
							}
							else
							{
								GameObject emptyObj = CreateChild(
									RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].gameObject, m_emptyItem);
								emptyObj.SetActive(true);

								emptyObj.name = string.Format("Empty_Item{0}", emptyCount);
								++emptyCount;
							}
						}
					}
				}
				else
				{
					if (RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].childCount % 3 == 1)
					{
						for (int addCount = 0; addCount < 2; addCount++)
						{
							if (RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].Find(string.Format("Empty_Item{0}", emptyCount)) != null)
							{
								Transform emptyObjItem01 = RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].Find(
										string.Format("Empty_Item{0}", emptyCount)
									);
								emptyObjItem01.gameObject.SetActive(true);
							}
							else
							{
								GameObject emptyObj = CreateChild(
									RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].gameObject, m_emptyItem);
								emptyObj.SetActive(true);

								emptyObj.name = string.Format("Empty_Item{0}", emptyCount);
								++emptyCount;
							}
						}
					}
					else if (RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].childCount % 3 == 2)
					{
						if (RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].Find(string.Format("Empty_Item{0}", emptyCount)) != null)
						{
							Transform emptyObjItem01 = RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].Find(
									string.Format("Empty_Item{0}", emptyCount)
								);
							emptyObjItem01.gameObject.SetActive(true);
						}
						else
						{
							GameObject emptyObj = CreateChild(RectTransforms[string.Format("Lure_Grid_World{0}", worldListIndex)].gameObject, m_emptyItem);
							emptyObj.SetActive(true);

							emptyObj.name = string.Format("Empty_Item{0}", emptyCount);
							++emptyCount;
						}
					}
				}
			}
		}

		/// <summary>
		/// 게임로직 - 월드맵에 따라 루어 다르게 표기
		/// </summary>
		/// <param name="_index">월드맵 그리드 인덱스</param>
		private void SetLureGrid(int _index)
		{
			for (int worldIndex = 0; worldIndex < m_lureWorldGrid.Length; worldIndex++)
			{
				m_lureWorldGrid[worldIndex].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 271.333f);
				// This compares objects, not indices, so if the same GameObject were assigned to
				// two slots, both would be activated.
				if (m_lureWorldGrid[worldIndex] == m_lureWorldGrid[_index])
				{
					m_lureWorldGrid[worldIndex].SetActive(true);
				}
				else
				{
					m_lureWorldGrid[worldIndex].SetActive(false);
				}
			}
		}

		/// <summary>
		/// 타클 박스 광고 루어 광고 체크
		/// </summary>
		private void SetAdsLureCheck()
		{
			if ((m_rePurchaseTimeLure - BF_Time.GetNowDateTime(false)).TotalMilliseconds < 0)
			{
				m_isCheckRepuchaseLure = false;
			}

			else
			{
				m_isCheckRepuchaseLure = true;
				StartCoroutine(RePurchaseLure());
			}
		}//SetAdsLureCheck()

		/// <summary>
		/// 타클 박스 광고 라인 광고 체크
		/// </summary>
		private void SetAdsLineCheck()
		{
			if ((m_rePurchaseTimeLine - BF_Time.GetNowDateTime(false)).TotalMilliseconds < 0)
			{
				m_isCheckRepuchaseLine = false;
			}
			else
			{
				m_isCheckRepuchaseLine = true;
				StartCoroutine(RePurchaseLine());
			}
		}//SetAdsLineCheck()

		/// <summary>
		/// 루어 - 어항. "마지막 선택한 월드맵"(월드의 맵정보 텍스트).(스테이지 텍스트).스테이지 창 출력(최대 3개).
		/// 색칠하는 건 실제 조사시 캐치 데이터에서 작업해주기 때문에 컨트롤에 집중.
		/// </summary>
		public void SetSpawnFishView()
		{
			tbl_item lureData = BF_Singleton<BF_Table>.Instance.GetTblItem(m_currentIndex);
			switch (lureData.sizeType)
			{
				case 1:
					Labels["Lure_fish_response_popup_Text"].text = m_currentWorldText +
																   " " +
																   BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_SmallFish_L");
					break;
				case 2:
					Labels["Lure_fish_response_popup_Text"].text = m_currentWorldText +
																   " " +
																   BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_MediumFish_L");
					break;
				case 3:
					Labels["Lure_fish_response_popup_Text"].text = m_currentWorldText +
															   " " +
															   BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LargeFish_L");
					break;
				case 4:
					Labels["Lure_fish_response_popup_Text"].text = m_currentWorldText + " " + BF_Singleton<BF_Localization>.Instance.GetTextCommonFish("CommonFish_Type_Boss_L");
					break;
			}
			//스테이지에 있는 물고기 다 보여주기. 전역Index를 번지별로 각각 나눠서 가지고 오기때문에 이 부분 수정.
			for (int i = 0; i < m_fishViewInfo.Count; ++i)
			{
				//각 스테이지 텍스트	
				int stageIndex = m_currentWorldMapIndex + (i + 1) * 1000;

				//플레잉 중에 이미 잡은 물고기인지 확인할 수 있는 기능(fish archive)을 통해 색을 채움.
				//tbl_stage_Info가 아닌 tbl_stage의 텍스트 정보.
				m_fishViewInfo[i].stageName.text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", stageIndex));

				//각 스테이지 물고기
				for (int j = 0; j < m_fishViewInfo[i].fishInfo.Count; ++j)
				{
					//첫번째 스테이지 물고기 나타나는 부분
					if (i == 0)
					{
						// Slots past the end of the lure's fish list are hidden instead of left
						// showing an earlier lure's fish.
						if (j < lureData.fishList1.Length)
						{
							m_fishViewInfo[i].fishInfo[j].FishImg.enabled = true;
							m_fishViewInfo[i].fishInfo[j].FishText.enabled = true;
							//루어의 물고기 리스트를 순차적으로 텍스트에 뿌림.
							m_fishViewInfo[i].fishInfo[j].FishText.text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", lureData.fishList1[j]));


							//지금 Index의 물고기 정보가 null이 아닐 경우 제대로 정보가 넘어온 것을 의미. null은 이상 발생한 것.
							var fishInfo = _fishArchiveVm.GetArchiveFishList();
							//물고기 잡아서 도감 채울시 색 채우는 작업
							bool isExist = fishInfo
											   .Find(x => x.index == lureData.fishList1[j] && x.stageIndex == stageIndex)
											   != null
												? true
												: false;

							//루어의 물고기 리스트를 순차적으로 검은색 또는 흰색 선택.
							SetSpawnFish(lureData.fishList1[j], m_fishViewInfo[i].fishInfo[j].FishParentPos, isExist);
						}
						else
						{
							m_fishViewInfo[i].fishInfo[j].FishImg.enabled = false;
							m_fishViewInfo[i].fishInfo[j].FishText.enabled = false;
						}
					}

					//두번째 스테이지 물고기 나타나는 부분
					if (i == 1)
					{
						if (j < lureData.fishList2.Length)
						{
							m_fishViewInfo[i].fishInfo[j].FishImg.enabled = true;
							m_fishViewInfo[i].fishInfo[j].FishText.enabled = true;
							m_fishViewInfo[i].fishInfo[j].FishText.text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", lureData.fishList2[j]));

							var fishInfo = _fishArchiveVm.GetArchiveFishList();
							bool isExist = fishInfo
											   .Find(x => x.index == lureData.fishList2[j] && x.stageIndex == stageIndex)
											   != null
												? true
												: false;

							SetSpawnFish(lureData.fishList2[j], m_fishViewInfo[i].fishInfo[j].FishParentPos, isExist);
						}
						else
						{
							m_fishViewInfo[i].fishInfo[j].FishImg.enabled = false;
							m_fishViewInfo[i].fishInfo[j].FishText.enabled = false;
						}
					}

					//세번째 스테이지 물고기 나타나는 부분
					if (i == 2)
					{
						if (j < lureData.fishList3.Length)
						{
							m_fishViewInfo[i].fishInfo[j].FishImg.enabled = true;
							m_fishViewInfo[i].fishInfo[j].FishText.enabled = true;
							m_fishViewInfo[i].fishInfo[j].FishText.text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", lureData.fishList3[j]));

							var fishInfo = _fishArchiveVm.GetArchiveFishList();
							bool isExist = fishInfo
											   .Find(x => x.index == lureData.fishList3[j] && x.stageIndex == stageIndex)
											   != null
												? true
												: false;

							SetSpawnFish(lureData.fishList3[j], m_fishViewInfo[i].fishInfo[j].FishParentPos, isExist);
						}
						else
						{
							m_fishViewInfo[i].fishInfo[j].FishImg.enabled = false;
							m_fishViewInfo[i].fishInfo[j].FishText.enabled = false;
						}
					}
				}
			}
		}

		public void SetLureListRedMark()
		{
			bool isFlagon = _inventoryVm.IsLureRedMarkNotificationIcon();
			_redMaarkNotificationIcon[0].SetActive(isFlagon);
		}

		/// <summary>
		/// 루어 붉은 표시기능 온오프
		/// </summary>
		private void SetLureRedMarkNotificationIcon(Transform obj, int index)
		{
			bool isFlagon = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
			obj.GetComponent<TackleBox_LureItem>().SetRedMarkNotificationIcon(isFlagon);
		}

		/// <summary>
		/// 어항에 물고기 스폰
		/// </summary>
		/// <param name="_index"></param>
		/// <param name="_parentPos"></param>
		/// <param name="_isHave"></param>
		public void SetSpawnFish(int _index, Transform _parentPos, bool _isHave)
		{
			tbl_fishInfo fishData = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_index);

			Transform Fish = BF_Singleton<BF_PoolManager>.Instance.SpawnFish(fishData.poolIndex);
			Fish.SetParent(_parentPos);
			Fish.localPosition = Vector3.zero;
			Fish.localRotation = Quaternion.identity;
			Fish.localScale = Vector3.one;

			SchoolChild fishSchoolChild = Fish.GetComponent<SchoolChild>();
			// The schooling behaviour is turned off so the previewed fish stays at its slot
			// instead of swimming off with a school.
			fishSchoolChild.enabled = false;
			
			FishController fishController = Fish.GetComponent<FishController>();
			fishController.PlayAnimation(FishAnim.Swim);

			Renderer renderer = Fish.GetComponentInChildren<Renderer>();
			// Fish already caught in that stage are drawn white, and uncaught ones black as a
			// silhouette. renderer.material makes a per-renderer material copy.
			renderer.material.SetColor("_Color", _isHave ? Color.white : Color.black);
			// Every spawned fish is recorded so DispawnFishView can return it to the pool. Fish
			// left out of this list would stay in the scene.
			m_fishViewTrans.Add(Fish);
		}

		/// <summary>
		/// SetSpawnFishView 처리를 해 주었을 때 본 메서드는 함수화가 일단 필요 없으나 구분 지어 처리하고 싶었음.
		/// </summary>
		public void DispawnFishView()
		{
			foreach (Transform entry in m_fishViewTrans)
			{
				BF_Singleton<BF_PoolManager>.Instance.DespawnFish(entry);
			}
			m_fishViewTrans.Clear();
		}
		#endregion


		#region 라인
		private void OpenLineBox()
		{
			RectTransforms["TackleBox_LureLine"].gameObject.SetActive(true);
			RectTransforms["Lure_List"].gameObject.SetActive(false);
			RectTransforms["Line_List"].gameObject.SetActive(true);

			RectTransforms["Line_thumbnail"].gameObject.SetActive(true);
			RectTransforms["LureLine_Popup_Item_Frame"].gameObject.SetActive(true);
			RectTransforms["Lure_Popup_help"].gameObject.SetActive(false);
			SetLineList();

			UiNavigation.SetUriInCurrentGameUi(URI.Line.ToString());
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(CloseLineBox);
		}

		private void CloseLineBox()
		{
			RectTransforms["TackleBox_LureLine"].gameObject.SetActive(false);
			RectTransforms["Line_List"].gameObject.SetActive(false);

			RectTransforms["Line_thumbnail"].gameObject.SetActive(false);
			RectTransforms["Button_buy_Line_Gold"].gameObject.SetActive(false);
			RectTransforms["LureLine_Popup_Item_Frame"].gameObject.SetActive(false);

			RectTransforms["Button_buy_Line_Free"].gameObject.SetActive(false);
			RectTransforms["Line_Admob"].gameObject.SetActive(false);

			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(CloseLineBox);
			OpenTakcleList();

			m_currentIndex = 0;
		}

		/// <summary>
		/// 라인 - 목록 보여주는 곳. 각 라인별로 Index, Name(Find)를 검색하여 존재 하면 갱신, 없으면 생성.
		/// 라인의 경우 부스터를 사용했을 시에 받게 되는 혜택이 없다(보유중이어도 택1방식이기 때문).
		/// </summary>
		private void SetLineList()
		{
			Dictionary<int, tbl_item> line = BF_Singleton<BF_Table>.Instance.GetTblItem();
			foreach (var item in line)
			{
				if (item.Key >= 400 && item.Key < 500)
				{
					if (RectTransforms["Line_Grid"].Find(string.Format("Line_Item{0}", item.Key)) != null)
					{
						Transform tmp = RectTransforms["Line_Grid"].Find(string.Format("Line_Item{0}", item.Key));
						tmp.GetComponent<TackleBox_LineItem>().Set_info(item.Key);
						tmp.GetComponent<TackleBox_LineItem>().CallBackPrevItemClose();

						if (item.Key == _inventoryVm.GetUseLine())
						{
							m_prevLineUseItem = tmp.gameObject.GetComponent<TackleBox_LineItem>();
							tmp.GetComponent<TackleBox_LineItem>().On_UseObj();
						}
						else
						{
							tmp.GetComponent<TackleBox_LineItem>().Off_UseObj();
						}

						SetLineRedMarkNotificationIcon(tmp, item.Key);
					}
					else
					{
						GameObject emptyObj = CreateChild(RectTransforms["Line_Grid"].gameObject, m_lineItem);
						emptyObj.SetActive(true);

						emptyObj.name = string.Format("Line_Item{0}", item.Key);
						emptyObj.GetComponent<TackleBox_LineItem>().Set_info(item.Key);
						emptyObj.GetComponent<TackleBox_LineItem>().CallBackPrevItemClose();

						if (item.Key == _inventoryVm.GetUseLine())
						{
							m_prevLineUseItem = emptyObj.gameObject.GetComponent<TackleBox_LineItem>();
							emptyObj.GetComponent<TackleBox_LineItem>().On_UseObj();
						}
						else
						{
							emptyObj.GetComponent<TackleBox_LineItem>().Off_UseObj();
						}

						SetLineRedMarkNotificationIcon(emptyObj.transform, item.Key);
					}
				}
			}
			// Line 400 is always selected first when the list opens, so the table must contain
			// index 400.
			Transform tmp01 = RectTransforms["Line_Grid"].Find(string.Format("Line_Item{0}", 400));
			tmp01.GetComponent<TackleBox_LineItem>().FirstLineItemSelect();
			SetLineEmptyObj();
			Labels["LureLine_Title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Ttitle_Line_L");
		}

		private void SetLineEmptyObj()
		{
			int emptyCount = 1;
			if (RectTransforms["Line_Grid"].childCount % 3 == 0)
			{
				if (RectTransforms["Line_Grid"].Find(string.Format("Empty_Item{0}", emptyCount)) != null)
				{
					Transform emptyObjItem = RectTransforms["Line_Grid"].Find(
							string.Format("Empty_Item{0}", emptyCount)
						);
					emptyObjItem.gameObject.SetActive(true);
				}
				else
				{
					GameObject emptyObj = CreateChild(RectTransforms["Line_Grid"].gameObject, m_emptyItem);
					emptyObj.SetActive(true);

					emptyObj.name = string.Format("Empty_Item{0}", emptyCount);
					++emptyCount;
				}
			}
			else if (RectTransforms["Line_Grid"].childCount % 3 == 2)
			{
				for (int addCount = 0; addCount < 2; addCount++)
				{
					if (RectTransforms["Line_Grid"].Find(string.Format("Empty_Item{0}", emptyCount)) != null)
					{
						Transform emptyObjItem01 = RectTransforms["Line_Grid"].Find(
								string.Format("Empty_Item{0}", emptyCount)
							);
						emptyObjItem01.gameObject.SetActive(true);
					}
					else
					{
						GameObject emptyObj = CreateChild(RectTransforms["Line_Grid"].gameObject, m_emptyItem);
						emptyObj.SetActive(true);

						emptyObj.name = string.Format("Empty_Item{0}", emptyCount);
						++emptyCount;
					}
				}
			}
		}

		/// <summary>
		/// 타클 박스 - 라인 붉은 표시 (루어와 동일하여 주석은 보류)
		/// </summary>
		public void SetLineListRedMark()
		{
			bool isFlagon = _inventoryVm.IsLineRedMarkNotificationIcon();
			_redMaarkNotificationIcon[1].SetActive(isFlagon);
		}

		private void SetLineRedMarkNotificationIcon(Transform obj, int index)
		{
			bool isFlagon = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
			obj.GetComponent<TackleBox_LineItem>().SetRedMarkNotificationIcon(isFlagon);
		}

		#endregion


		#region 낚시대 릴
		// 낚시대 릴 이펙트 부분
		private void OpenRodBox()
		{
			RectTransforms["TackleBox_Rod_Reel"].gameObject.SetActive(true);
			// Setting isOn fires the tab toggle's OnValueChanged, which runs ButtonRodTap and
			// builds the rod models.
			m_tapLst[0].GetComponent<Toggle>().isOn = true;
			m_tapLst[1].GetComponent<Toggle>().isOn = false;
			UiNavigation.SetUriInCurrentGameUi(URI.Rod.ToString());
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(CloseRodReelBox);
		}

		private void OpenReelBox()
		{
			RectTransforms["TackleBox_Rod_Reel"].gameObject.SetActive(true);

			m_tapLst[1].GetComponent<Toggle>().isOn = true;
			m_tapLst[0].GetComponent<Toggle>().isOn = false;
			UiNavigation.SetUriInCurrentGameUi(URI.Reel.ToString());
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(CloseRodReelBox);
		}

		private void CloseRodReelBox()
		{
			RectTransforms["TackleBox_Rod_Reel"].gameObject.SetActive(false);
			// Both toggles are cleared, so the next OpenRodBox or OpenReelBox changes the value
			// and triggers its build again.
			m_tapLst[0].GetComponent<Toggle>().isOn = false;
			m_tapLst[1].GetComponent<Toggle>().isOn = false;

			if (m_rodTransList != null)
			{
				for (int tabButton = 0; tabButton < m_rodTransList.Count; tabButton++)
				{
					BF_Singleton<BF_PoolManager>.Instance.DespawnObject(m_rodTransList[tabButton]);
					m_rodTransList[tabButton].transform.DOKill();
				}
				m_rodTransList.Clear();
			}

			if (m_reelTransList != null)
			{
				for (int tabButton = 0; tabButton < m_reelTransList.Count; tabButton++)
				{
					BF_Singleton<BF_PoolManager>.Instance.DespawnObject(m_reelTransList[tabButton]);
					m_reelTransList[tabButton].transform.DOKill();
				}
				m_reelTransList.Clear();
			}
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(CloseRodReelBox);
			OpenTakcleList();
		}

		/// <summary>
		/// 이펙트 - 낚시대 목록 조건문을 통해 낚시대 먼저 보여주고 Csv데이터 안에 있는 다음 인덱스의 아이템 보유여부에 따라 구매이펙트 뿌려줌 = 다음 아이템이 없으면 CommingSoon으로 표시.
		/// </summary>
		private void SetRodBox()
		{
			Dictionary<int, tbl_item> rodTableList = BF_Singleton<BF_Table>.Instance.GetTblItem();
			if (m_rodTransList.Count != 0)
			{
				for (int tabButton = 0; tabButton < m_rodTransList.Count; tabButton++)
				{
					// The alpha is reset to 1 before despawning, so the pooled model comes back
					// opaque the next time it is spawned.
					Renderer renderer = m_rodTransList[tabButton].GetComponent<Renderer>();
					Color color = renderer.material.GetColor("_Color");
					color.a = 1f;
					renderer.material.SetColor("_Color", color);

					BF_Singleton<BF_PoolManager>.Instance.DespawnObject(m_rodTransList[tabButton]);
					m_rodTransList[tabButton].transform.DOKill();
				}
				m_rodTransList.Clear();
			}

			foreach (var rodTableIndex in rodTableList)
			{
				if (rodTableIndex.Key == _inventoryVm.GetUseRod())
				{
					Texture itemRodTexture = Resources.Load<Texture>(string.Format("Texture/Object/RodReel/SYSAFEN_RodReel_{0}", rodTableIndex.Key));
					// The same pooled model is used for every rod, and the rod is told apart only
					// by the texture loaded from its index.
					Transform rod = BF_Singleton<BF_PoolManager>.Instance.SpawnObject(1409);
					rod.SetParent(m_rod3ModelAnchor);
					rod.gameObject.GetComponent<MeshRenderer>().material.mainTexture = itemRodTexture;
					rod.localPosition = new Vector3(0f, 0.12f, -0.063f);
					rod.eulerAngles = new Vector3(-20f, 90f, 00);
					rod.localScale = new Vector3(0.7f, 0.7f, 0.7f);
					m_rodTransList.Add(rod);

					//낚시대 전용 버튼
					Labels["RodEquip_Item_Level_Text"].text = string.Format("LEVEL {0}", rodTableIndex.Key - 100 + 1);
					Labels["RodEquip_Item_Name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", rodTableIndex.Key));
					Labels["RodEquip_Item_ability_name_Text"].text =
						BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L");
					tbl_item value = rodTableIndex.Value;
					Labels["RodEquip_Item_ability_Text"].text = value.attack.ToString();

					// The upgrade slot shows the next consecutive index. If the table has no next
					// entry, the slot shows placeholder text and its buy button is disabled.
					if (rodTableList.ContainsKey(rodTableIndex.Key + 1))
					{
						Texture itemRodTextureSlot01 = Resources.Load<Texture>(string.Format("Texture/Object/RodReel/SYSAFEN_RodReel_{0}", rodTableIndex.Key + 1));
						Transform rodSlot01 = BF_Singleton<BF_PoolManager>.Instance.SpawnObject(1409);
						rodSlot01.SetParent(m_rod3ModelAnchor);
						rodSlot01.gameObject.GetComponent<MeshRenderer>().material.mainTexture = itemRodTextureSlot01;
						rodSlot01.localPosition = new Vector3(0f, -0.3f, -0.063f);
						rodSlot01.eulerAngles = new Vector3(-20f, 90f, 00);
						rodSlot01.localScale = new Vector3(0.7f, 0.7f, 0.7f);
						m_rodTransList.Add(rodSlot01);

						// This loops forever, moving between -0.3 and -0.31 on local Y. It is
						// killed with DOKill whenever the rod models are despawned.
						rodSlot01.transform.DOLocalMoveY(-0.31f, 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

						Labels["RodEquip_Item_Level_Text_Slot01"].text = string.Format("LEVEL {0}", rodTableIndex.Key - 100 + 2);
						Labels["RodEquip_Item_Name_Text_Slot01"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", rodTableIndex.Key + 1));

						tbl_item value2 = rodTableList[rodTableIndex.Key + 1];
						Labels["RodEquip_Item_ability_name_Text_Slot01"].text =
							BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L");
						Labels["RodEquip_Item_ability_Text_Slot01"].text =
							string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>",
										  "DA8827FF",
										  rodTableIndex.Value.attack, " +", "E52D13FF",
										  value2.attack - rodTableIndex.Value.attack
										 );

						Labels["RodEquip_Item_Add_ability_Text_Slot01"].text = "+" + (value2.attack - rodTableIndex.Value.attack);
						RectTransforms["Rod_Upgrade_Button_Buy_Slot01"].GetComponent<Button>().interactable = true;
						Labels["RodItem_Buy_price_Text_Slot01"].text = value2.priceGold.ToString();
					}
					else
					{
						Labels["RodEquip_Item_Level_Text_Slot01"].text = "LEVEL --";
						Labels["RodEquip_Item_Name_Text_Slot01"].text = "COMMING SOON";
						Labels["RodEquip_Item_ability_name_Text_Slot01"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L");
						Labels["RodEquip_Item_ability_Text_Slot01"].text = "---";
						Labels["RodEquip_Item_Add_ability_Text_Slot01"].text = "---";
						RectTransforms["Rod_Upgrade_Button_Buy_Slot01"].GetComponent<Button>().interactable = false;
						Labels["RodItem_Buy_price_Text_Slot01"].text = "------";
					}
				}
			}
		}

		/// <summary>
		/// 이펙트 - 릴 이펙트
		/// </summary>
		private void SetReelBox()
		{
			Dictionary<int, tbl_item> reelItem = BF_Singleton<BF_Table>.Instance.GetTblItem();
			if (m_reelTransList.Count != 0)
			{
				for (int tabButton = 0; tabButton < m_reelTransList.Count; tabButton++)
				{
					BF_Singleton<BF_PoolManager>.Instance.DespawnObject(m_reelTransList[tabButton]);
					m_reelTransList[tabButton].transform.DOKill();
				}
				m_reelTransList.Clear();
			}

			foreach (var item in reelItem)
			{
				if (item.Key == _inventoryVm.GetUseReel())
				{
					// Reel textures share the rod texture folder, offset by -100. For example,
					// reel 203 loads texture 103.
					Texture itemReelTexture = Resources.Load(string.Format("Texture/Object/RodReel/SYSAFEN_RodReel_{0}", item.Key - 100)) as Texture;
					Transform reel = BF_Singleton<BF_PoolManager>.Instance.SpawnObject(1410);
					reel.SetParent(m_reel3ModelAnchor);
					reel.gameObject.GetComponent<MeshRenderer>().material.mainTexture = itemReelTexture;
					reel.localPosition = new Vector3(0.035f, 0.14f, -0.079f);
					reel.eulerAngles = new Vector3(-170f, -50, -10);
					reel.localScale = new Vector3(1.4f, 1.4f, 1.4f);
					m_reelTransList.Add(reel);

					// HUD
					Labels["ReelEquip_Item_Level_Text"].text = string.Format("LEVEL {0}", (item.Key - 200 + 1));
					Labels["ReelEquip_Item_Name_Text"].text =
						BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.Key));
					Labels["ReelEquip_Item_ability_name_Text"].text =
						BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M");
					Labels["ReelEquip_Item_ability_Text"].text =
						BF_Util.RoundToSecond(item.Value.dexterity);

					if (reelItem.ContainsKey(item.Key + 1))
					{
						Texture itemReelTextureSlot01 = Resources.Load(string.Format("Texture/Object/RodReel/SYSAFEN_RodReel_{0}", item.Key + 1 - 100)) as Texture;
						Transform reelSlot01 = BF_Singleton<BF_PoolManager>.Instance.SpawnObject(1410);
						reelSlot01.SetParent(m_reel3ModelAnchor);
						reelSlot01.gameObject.GetComponent<MeshRenderer>().material.mainTexture = itemReelTextureSlot01;
						reelSlot01.localPosition = new Vector3(0.03f, -0.27f, -0.079f);
						reelSlot01.eulerAngles = new Vector3(-170f, -50, -10);
						reelSlot01.localScale = new Vector3(1.6f, 1.6f, 1.6f);
						m_reelTransList.Add(reelSlot01);

						reelSlot01.transform.DOLocalMoveY(-0.28f, 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

						// HUD
						Labels["ReelEquip_Item_Level_Text_Slot01"].text = string.Format("LEVEL {0}", (item.Key - 200 + 2));
						Labels["ReelEquip_Item_Name_Text_Slot01"].text =
							BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.Key + 1));

						tbl_item value = reelItem[item.Key + 1];
						Labels["ReelEquip_Item_ability_name_Text_Slot01"].text =
							BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M");
						Labels["ReelEquip_Item_ability_Text_Slot01"].text =
							string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>", "DA8827FF",
										  BF_Util.RoundToSecond(item.Value.dexterity), " +", "E52D13FF",
										  BF_Util.RoundToSecond(value.dexterity - item.Value.dexterity)
										 );

						Labels["ReelEquip_Item_Add_ability_Text_Slot01"].text = "+" + BF_Util.RoundToSecond(value.dexterity - item.Value.dexterity);
						RectTransforms["Reel_Upgrade_Button_Buy_Slot01"].GetComponent<Button>().interactable = true;
						Labels["ReelItem_Buy_price_Text_Slot01"].text = value.priceGold.ToString();
					}
					else
					{
						// HUD
						Labels["ReelEquip_Item_Level_Text_Slot01"].text = "LEVEL --";
						Labels["ReelEquip_Item_Name_Text_Slot01"].text = "COMMING SOON";
						Labels["ReelEquip_Item_ability_name_Text_Slot01"].text =
							BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M");
						Labels["ReelEquip_Item_ability_Text_Slot01"].text = "---";
						Labels["ReelEquip_Item_Add_ability_Text_Slot01"].text = "---";
						RectTransforms["Reel_Upgrade_Button_Buy_Slot01"].GetComponent<Button>().interactable = false;
						Labels["ReelItem_Buy_price_Text_Slot01"].text = "------";
					}
				}
			}
		}
		#endregion

		#region 캡슐
		private void OpenCapsuleBox()
		{
			RectTransforms["TackleBox_Capsule"].gameObject.SetActive(true);

			SetCapsuleList();
			SetCurrentEqipmentCapsule();
			UiNavigation.SetUriInCurrentGameUi(URI.Capsule.ToString());

			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(CloseCapsuleBox);
		}


		private void CloseCapsuleBox()
		{
			RectTransforms["TackleBox_Capsule"].gameObject.SetActive(false);
			RectTransforms["Button_buy_Capsule_Dia"].gameObject.SetActive(false);
			RectTransforms["Button_buy_Capsule_Gold"].gameObject.SetActive(false);
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(CloseCapsuleBox);

			m_currentIndex = 0;
			OpenTakcleList();
		}

		/// <summary>
		/// 게임로직 - 현재 착용 중인 캡슐(공격, 속도, 경험치)의 아이콘과 보유 개수 표시
		/// </summary>
		private void SetCurrentEqipmentCapsule()
		{
			//Attack
			if (_inventoryVm.GetItemAttackCapsule(_inventoryVm.GetWearAttackCapsule()) != null)
			{
				//캡슐 썸네일 이미지 바꿀때 이곳에서 처리해 주고 타클박스에 반영되어 있지 않음으로 아이템 클릭이벤트 액션에 반영해줘야함.
				if (_inventoryVm.GetItemAttackCapsule(_inventoryVm.GetWearAttackCapsule()).isItemWear == true)
				{
					RectTransforms["ATK_Capsule_Item_icon"].gameObject.SetActive(true);
					RectTransforms["ATK_Capsule_Item_none_icon"].gameObject.SetActive(false);
					RectTransforms["ATK_Capsule_Item_counter_Text"].gameObject.SetActive(true);
					RectTransforms["ATK_Capsule_Item_X_image"].gameObject.SetActive(true);

					Sprites["ATK_Capsule_Item_icon"].sprite = ResourcesHelper.LoadThumbnailCapsule(_inventoryVm.GetWearAttackCapsule());
					Labels["ATK_Capsule_Item_counter_Text"].text = _inventoryVm.GetItemAttackCapsule(_inventoryVm.GetWearAttackCapsule()).itemCount.ToString();
				}
				else
				{
					RectTransforms["ATK_Capsule_Item_icon"].gameObject.SetActive(false);
					RectTransforms["ATK_Capsule_Item_none_icon"].gameObject.SetActive(true);
					RectTransforms["ATK_Capsule_Item_counter_Text"].gameObject.SetActive(false);
					RectTransforms["ATK_Capsule_Item_X_image"].gameObject.SetActive(false);
				}
			}
			else
			{
				RectTransforms["ATK_Capsule_Item_icon"].gameObject.SetActive(false);
				RectTransforms["ATK_Capsule_Item_none_icon"].gameObject.SetActive(true);
				RectTransforms["ATK_Capsule_Item_counter_Text"].gameObject.SetActive(false);
				RectTransforms["ATK_Capsule_Item_X_image"].gameObject.SetActive(false);
			}//Attack Capsule
			 //Speed
			if (_inventoryVm.GetItemSpeedCapsule(_inventoryVm.GetWearSpeedCapsule()) != null)
			{
				//캡슐 썸네일 이미지 바꿀때 이곳에서 처리해 주고 타클박스에 반영되어 있지 않음으로 아이템 클릭이벤트 액션에 반영해줘야함.
				if (_inventoryVm.GetItemSpeedCapsule(_inventoryVm.GetWearSpeedCapsule()).isItemWear == true)
				{
					RectTransforms["SPD_Capsule_Item_icon"].gameObject.SetActive(true);
					RectTransforms["SPD_Capsule_Item_none_icon"].gameObject.SetActive(false);
					RectTransforms["SPD_Item_counter_Text"].gameObject.SetActive(true);
					RectTransforms["SPD_Item_X_image"].gameObject.SetActive(true);

					Sprites["SPD_Capsule_Item_icon"].sprite = ResourcesHelper.LoadThumbnailCapsule(_inventoryVm.GetWearSpeedCapsule());
					Labels["SPD_Item_counter_Text"].text = _inventoryVm.GetItemSpeedCapsule(_inventoryVm.GetWearSpeedCapsule()).itemCount.ToString();
				}
				else
				{
					RectTransforms["SPD_Capsule_Item_icon"].gameObject.SetActive(false);
					RectTransforms["SPD_Capsule_Item_none_icon"].gameObject.SetActive(true);
					RectTransforms["SPD_Item_counter_Text"].gameObject.SetActive(false);
					RectTransforms["SPD_Item_X_image"].gameObject.SetActive(false);
				}
			}
			else
			{
				RectTransforms["SPD_Capsule_Item_icon"].gameObject.SetActive(false);
				RectTransforms["SPD_Capsule_Item_none_icon"].gameObject.SetActive(true);
				RectTransforms["SPD_Item_counter_Text"].gameObject.SetActive(false);
				RectTransforms["SPD_Item_X_image"].gameObject.SetActive(false);
			}
			//Speed Capsule


			//Exp
			if (_inventoryVm.GetItemExpCapsule(_inventoryVm.GetWearExpCapsule()) != null)
			{
				//캡슐 썸네일 이미지 바꿀때 이곳에서 처리해 주고 타클박스에 반영되어 있지 않음으로 아이템 클릭이벤트 액션에 반영해줘야함.
				if (_inventoryVm.GetItemExpCapsule(_inventoryVm.GetWearExpCapsule()).isItemWear == true)
				{
					RectTransforms["XP_XP_Item_icon"].gameObject.SetActive(true);
					RectTransforms["XP_Capsule_Item_none_icon"].gameObject.SetActive(false);
					RectTransforms["XP_Item_counter_Text"].gameObject.SetActive(true);
					RectTransforms["XP_Item_X_image"].gameObject.SetActive(true);

					Sprites["XP_XP_Item_icon"].sprite = ResourcesHelper.LoadThumbnailCapsule(_inventoryVm.GetWearExpCapsule());
					Labels["XP_Item_counter_Text"].text = _inventoryVm.GetItemExpCapsule(_inventoryVm.GetWearExpCapsule()).itemCount.ToString();
				}
				else
				{
					RectTransforms["XP_XP_Item_icon"].gameObject.SetActive(false);
					RectTransforms["XP_Capsule_Item_none_icon"].gameObject.SetActive(true);
					RectTransforms["XP_Item_counter_Text"].gameObject.SetActive(false);
					RectTransforms["XP_Item_X_image"].gameObject.SetActive(false);
				}
			}
			else
			{
				RectTransforms["XP_XP_Item_icon"].gameObject.SetActive(false);
				RectTransforms["XP_Capsule_Item_none_icon"].gameObject.SetActive(true);
				RectTransforms["XP_Item_counter_Text"].gameObject.SetActive(false);
				RectTransforms["XP_Item_X_image"].gameObject.SetActive(false);
			}
			//Exp Capsule
		}

		private void SetCapsuleList()
		{
			Dictionary<int, tbl_item> capsule = BF_Singleton<BF_Table>.Instance.GetTblItem();
			foreach (var item in capsule)
			{
				if (item.Key >= 500 && item.Key < 600)
				{
					if (RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", item.Key)) != null)
					{
						Transform tmp = RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", item.Key));
						tmp.GetComponent<TackleBox_CapsuleItem>().Set_info(item.Key);
						tmp.GetComponent<TackleBox_CapsuleItem>().CallBackPrevItemClose();
						if (item.Key == _inventoryVm.GetWearAttackCapsule())
						{
							tmp.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
							m_prevAttackCapsuleUseItem = tmp.GetComponent<TackleBox_CapsuleItem>();
						}
						else
						{
							tmp.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
						}

						SetCapsuleRedMarkNotificationIcon(tmp, item.Key);

						// Capsule 500 is the item selected first when the capsule list opens.
						if (item.Key == 500)
						{
							tmp.GetComponent<TackleBox_CapsuleItem>().FirstCapsuleItemSelect();
						}
					}
					else
					{
						CreateCapsuleObj(item.Key);
					}
				}

				if (item.Key >= 600 && item.Key < 700)
				{
					if (RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", item.Key)) != null)
					{
						Transform tmp = RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", item.Key));
						tmp.GetComponent<TackleBox_CapsuleItem>().Set_info(item.Key);
						tmp.GetComponent<TackleBox_CapsuleItem>().CallBackPrevItemClose();
						if (item.Key == _inventoryVm.GetWearSpeedCapsule())
						{
							tmp.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
							m_prevSpeedCapsuleUseItem = tmp.GetComponent<TackleBox_CapsuleItem>();
						}
						else
						{
							tmp.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
						}

						SetCapsuleRedMarkNotificationIcon(tmp, item.Key);
					}
					else
					{
						CreateCapsuleObj(item.Key);
					}
				}

				if (item.Key >= 700 && item.Key < 800)
				{
					if (RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", item.Key)) != null)
					{
						Transform tmp = RectTransforms["Capsule_Grid"].Find(string.Format("Capsule_Item{0}", item.Key));
						tmp.GetComponent<TackleBox_CapsuleItem>().Set_info(item.Key);
						tmp.GetComponent<TackleBox_CapsuleItem>().CallBackPrevItemClose();
						if (item.Key == _inventoryVm.GetWearExpCapsule())
						{
							tmp.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
							m_prevExpCapsuleUseItem = tmp.GetComponent<TackleBox_CapsuleItem>();
						}
						else
						{
							tmp.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
						}

						SetCapsuleRedMarkNotificationIcon(tmp, item.Key);
					}
					else
					{
						CreateCapsuleObj(item.Key);
					}
				}
			}
		}

        private void CreateCapsuleObj(int _key)
		{
			GameObject emptyObj = CreateChild(RectTransforms["Capsule_Grid"].gameObject, m_capsuleItem);
			emptyObj.SetActive(true);

			emptyObj.name = string.Format("Capsule_Item{0}", _key);
			emptyObj.GetComponent<TackleBox_CapsuleItem>().Set_info(_key);

			emptyObj.GetComponent<TackleBox_CapsuleItem>().CallBackPrevItemClose();
			// The wear checks run in attack, speed, exp order, so a key that matches more than one
			// worn slot is recorded only under the first.
			if (_key == _inventoryVm.GetWearAttackCapsule())
			{
				emptyObj.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
				m_prevAttackCapsuleUseItem = emptyObj.GetComponent<TackleBox_CapsuleItem>();
			}
			else if (_key == _inventoryVm.GetWearSpeedCapsule())
			{
				emptyObj.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
				m_prevSpeedCapsuleUseItem = emptyObj.GetComponent<TackleBox_CapsuleItem>();
			}
			else if (_key == _inventoryVm.GetWearExpCapsule())
			{
				emptyObj.GetComponent<TackleBox_CapsuleItem>().On_UseObj();
				m_prevExpCapsuleUseItem = emptyObj.GetComponent<TackleBox_CapsuleItem>();
			}
			else
			{
				emptyObj.GetComponent<TackleBox_CapsuleItem>().Off_UseObj();
			}

			if (_key == 500)
			{
				emptyObj.GetComponent<TackleBox_CapsuleItem>().FirstCapsuleItemSelect();
			}

			SetCapsuleRedMarkNotificationIcon(emptyObj.transform, _key);
		}

		/// <summary>
		/// 타클박스 - 캡슐 목록 붉은 표시
		/// </summary>
		public void SetCapsuleListRedMark()
		{
			bool isFlagon = _inventoryVm.IsCapsuleRedMarkNotificationIcon();
			_redMaarkNotificationIcon[2].SetActive(isFlagon);
		}

		private void SetCapsuleRedMarkNotificationIcon(Transform obj, int index)
		{
			bool isFlagon = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
			obj.GetComponent<TackleBox_CapsuleItem>().SetRedMarkNotificationIcon(isFlagon);
		}
		#endregion

		#region 광고 보상
		/// <summary>
		/// 루어 게시, 클릭 전, 클릭 후 루어 보상  없으면 최초의 코드로 보상. 보상형 동영상 재생 성공 적 호출됨. 둘 중 어느 하나 파라미터로.
		/// 어느 곳의 보상인지 문자열 요구 필요 RewardAds1, RewardAds2 - 2018.01.28
		/// </summary>
		private void SetRewardVideoPlay1()
		{
			// RewardAds1 runs as the reward callback, but only if AdSystem calls it once the video
			// ends with a reward.
			BF_Singleton_MonoBehaviour<AdSystem>.Instance.ShowRewardVideo(RewardAds1);
		}

		/// <summary>
		/// 라인 게시, 클릭 전, 클릭 후 라인 보상  없으면 최초 코드로 보상
		/// 보상형 동영상 재생 성공 적 호출됨. 둘 중 어느 하나 파라미터로.
		/// </summary>
		private void SetRewardVideoPlay2()
		{
			BF_Singleton_MonoBehaviour<AdSystem>.Instance.ShowRewardVideo(RewardAds2);
		}

		#endregion
	}
}
