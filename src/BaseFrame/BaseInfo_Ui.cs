/*
 * Drives the base info overlay. Awake wires its top, bottom, side-menu, player and tip sub-views
 * together, and Show and Hide toggle their visibility. Menu taps are routed to UI navigation and
 * sound. Red notification marks are kept in step with several view models. Show must run before
 * any mark refresh, because it fetches the view models those refreshes read. The side and bottom
 * menu marks are derived from the active state of the management, archive and aquarium marks.
 */
using UnityEngine;
using UniRx;
using static BaseFrame.BF_Enum;
using System;


namespace BaseFrame
{
	public class BaseInfo_Ui : ViewController
	{
		#region RedMarkNotifications
		[Header("-RedMark NotificationIcon-")]
		[SerializeField] private GameObject _tackleboxRedMark;
		[SerializeField] private GameObject _worldMapRedMark;
		[SerializeField] private GameObject _bottomMenuRedMark;
		[SerializeField] private GameObject _sideMenuRedMark;
		[SerializeField] private GameObject _managementRedMark;
		[SerializeField] private GameObject _archiveRedMark;
		[SerializeField] private GameObject _aquariumRedMark;
		/// <summary>
		/// Each refresh delegate is a multicast chain built in Awake; callers obtain it through the
		/// Get properties below and invoke it after changing the matching data.
		/// </summary>
		private System.Action _onManagementRedmarkRefresh;
		private System.Action _onTackleBoxRedmarkRefresh;
		private System.Action _onWorldmapRedmarkRefresh;
		private System.Action _onArchiveRedmarkRefresh;
		private System.Action _onAquariumRedmarkRefresh;
		public System.Action GetManageMentRedmarkRefresh => _onManagementRedmarkRefresh;
		public System.Action GetTackleBoxRedmarkRefresh => _onTackleBoxRedmarkRefresh;
		public System.Action GetWorldmapRedmarkRefresh => _onWorldmapRedmarkRefresh;
		public System.Action GetArchiveRedmarkRefresh => _onArchiveRedmarkRefresh;
		public System.Action GetAquariumRedmarkRefresh => _onAquariumRedmarkRefresh;
		#endregion

		#region Sub ViewController
		[Header("Sub ViewController")]
		[SerializeField] private SYSAFEN.BaseInfoTopViewController _topViewController;
		[SerializeField] private SYSAFEN.BaseInfoBottomViewController _bottomViewController;
		[SerializeField] private SYSAFEN.BaseInfoSideMenuViewController _sideMenuViewController;
		[SerializeField] private SYSAFEN.BaseInfoPlayerViewController _playerViewController;
		[SerializeField] private SYSAFEN.BaseInfoTipViewController _tipViewController;
		#endregion

		private SYSAFEN.InventoryViewModel _inventoryVm;
		private SYSAFEN.StageViewModel _stageVm;
		private SYSAFEN.FishArchiveViewModel _fishArchiveVm;
		private SYSAFEN.AquariumViewModel _aquaVm;
		private SYSAFEN.QuestViewModel _questVm;


		protected override void Awake()
		{
			base.Awake();

			// Delegates run in the order they were added, so the management mark is updated before
			// the side and bottom refresh reads its active state; the archive and aquarium chains
			// follow the same order.
			_onManagementRedmarkRefresh += SetRedMarkNotification_Management;
			_onManagementRedmarkRefresh += SetRedMarkNotification_SideAndBottomMenu;

			_onTackleBoxRedmarkRefresh += SetRedMarkNotification_TackleBox;

			_onWorldmapRedmarkRefresh += SetRedMarkNotification_Worldmap;

			_onArchiveRedmarkRefresh += SetRedMarkNotification_Archive;
			_onArchiveRedmarkRefresh += SetRedMarkNotification_SideAndBottomMenu;

			_onAquariumRedmarkRefresh += SetRedMarkNotification_Aquarium;
			_onAquariumRedmarkRefresh += SetRedMarkNotification_SideAndBottomMenu;

			// Any top-bar button closes the side menu, while the bottom bar's menu button toggles
			// the side menu.
			_topViewController.HandleClickAnyButton = _sideMenuViewController.SetMenuBtnClose;
			_bottomViewController.HandleClickCommon = ButtonCommon;
			_bottomViewController.HandleClickMenu = _sideMenuViewController.SlideToggle;

			_sideMenuViewController.HandleClickCommon = ButtonCommon;
		}

		public override void Show()
		{
			// The parameterless Show displays all three groups.
			Show(true, true, true);
		}

		public void Show(bool isTop, bool isBottom, bool isSide)
		{
			base.Show();

			// View models are resolved again on every Show, and every refresh method dereferences
			// them, so invoking a refresh delegate before the first Show would fail.
			_inventoryVm = BF_App.Ioc.GetInstance<SYSAFEN.InventoryViewModel>();
			_stageVm = BF_App.Ioc.GetInstance<SYSAFEN.StageViewModel>();
			_fishArchiveVm = BF_App.Ioc.GetInstance<SYSAFEN.FishArchiveViewModel>();
			_aquaVm = BF_App.Ioc.GetInstance<SYSAFEN.AquariumViewModel>();
			_questVm = BF_App.Ioc.GetInstance<SYSAFEN.QuestViewModel>();

			SetRedMarkNotifications();

			DisposableManager.Disposable(this);

			// The player view follows the current game UI and is visible only while that UI is
			// InGame_Ui. The subscription is registered with DisposableManager under this view,
			// the same key that Hide passes to Disposable.
			DisposableManager.Add(this,
				BF_Singleton_MonoBehaviour<UiNavigation>.Instance.CurrentGameUi
				.Select(x => x == eGameUi.InGame_Ui)
				.Subscribe(x => { _playerViewController.SetVisible(x); }));
			//logic visible
			_topViewController.SetVisible(isTop);
			// The player and tip views share the bottom flag, so Show(true, false, true) hides the
			// bottom bar, the player view and the tip together.
			_sideMenuViewController.SetVisible(isSide);
			_bottomViewController.SetVisible(isBottom);
			_playerViewController.SetVisible(isBottom);
			_tipViewController.SetVisible(isBottom);
			
		}

		public override void Hide()
		{
			base.Hide();

			_topViewController.Hide();
			_bottomViewController.Hide();
			_sideMenuViewController.Hide();
			_playerViewController.Hide();
			_tipViewController.Hide();

			DisposableManager.Disposable(this);
		}

		public void SetBottomGroupActive(bool isActive)
		{
			_bottomViewController.SetVisible(isActive);
			_tipViewController.SetVisible(isActive);

			// The player view is hidden whatever isActive is; only the bottom bar and the tip
			// follow the argument.
			_playerViewController.SetVisible(false);
		}

		public void SetMenuGroupActive(bool isActive)
		{
			_sideMenuViewController.SetVisible(isActive);
		}

		public void SetActiveShopButton(bool isActive)
		{
			_topViewController.SetActiveButton(isActive);
		}

		public void SetActivePlatformButton(bool isActive)
		{
			_sideMenuViewController.SetActivePlatformButton(isActive);
		}

		public void SetMenuBtnClose()
		{
			_sideMenuViewController.SetMenuBtnClose();
		}

		#region Ui Execute ButtonEvent
		public void ButtonBack()
		{
			// Back plays the tap effect, lets UiNavigation handle the back input, then plays the
			// background music.
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.DidInputBack();
			BF_Singleton<BF_Sound>.Instance.PlayBgm();
		}

		private void ButtonCommon(eGameUi gameUi)
		{
			var childCount = this.transform.GetChildCount();
			// Tapping the entry for the UI already showing skips sound and navigation and only
			// closes the side menu.
			if (BF_Singleton_MonoBehaviour<UiNavigation>.Instance.CurrentGameUi.Value != gameUi)
			{	

				if (gameUi == eGameUi.InGame_Ui)
				{
					BF_Singleton<BF_Sound>.Instance.PlayEffect("Voice_GoFishing", 0f);
				}
				else
				{
					BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
				}

				// Settings and Shop are pushed on top of the current UI, and the shop controller
				// returned by the push also gets Show called here; every other target goes through
				// ChangeGameUi. Example: tapping Shop while on InGame_Ui plays the tap effect,
				// pushes and shows the shop, plays the background music, then closes the side
				// menu.
				if (gameUi == eGameUi.Setting_Ui)
				{
					UiNavigation.PushGameUi(eGameUi.Setting_Ui);
				}
				else if (gameUi == eGameUi.Shop_Ui)
				{

					var shopViewController = UiNavigation.PushGameUi<ShopViewController>(eGameUi.Shop_Ui);
					shopViewController.Show();
				}
				else
				{
					BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(gameUi);
				}

				BF_Singleton<BF_Sound>.Instance.PlayBgm();
			}
			_sideMenuViewController.SetMenuBtnClose();
		}
		#endregion

		#region RedMarkNotifications
		/// <summary>
		/// Refreshes every mark once, and Show calls it after the view models are fetched.
		/// </summary>
		public void SetRedMarkNotifications()
		{
			SetRedMarkNotification_Management();
			SetRedMarkNotification_TackleBox();
			SetRedMarkNotification_SideAndBottomMenu();
			SetRedMarkNotification_Worldmap();
			SetRedMarkNotification_Archive();
			SetRedMarkNotification_Aquarium();
		}

		public void SetRedMarkNotification_Management()
		{
			bool badgeVisible = _inventoryVm.IsManagementBadgeRedMarkNotificationIcon();

			// The sponsor result must hold at least four entries, and only indices 0 to 3 are
			// checked. The mark shows if the badge flag or any of those four flags is true.
			bool[] bMngSponsorIcons = new bool[_inventoryVm.IsManagementSponsorRedMarkNotificationIcon().Length];
			bMngSponsorIcons = _inventoryVm.IsManagementSponsorRedMarkNotificationIcon();
			bool bResult = badgeVisible == true || 
				bMngSponsorIcons[0] == true || bMngSponsorIcons[1] == true || bMngSponsorIcons[2] == true || bMngSponsorIcons[3] == true ? true : false;
			_managementRedMark.SetActive(bResult);
		}

		public void SetRedMarkNotification_Archive()
		{
			bool badgeVisible = _fishArchiveVm.IsVisibleRedMarkNotificationIcon();
			bool bResult = badgeVisible == true ? true : false;
			_archiveRedMark.SetActive(bResult);
		}

		public void SetRedMarkNotification_Aquarium()
		{
			bool badgeVisible = _aquaVm.IsVisibleRedMarkNotificationIcon();
			bool bResult = badgeVisible == true ? true : false;
			_aquariumRedMark.SetActive(bResult);
		}

		public void SetRedMarkNotification_Worldmap()
		{
			// The world map mark shows when a stage mark is pending, or when quest reward boxes or
			// licenses report a mark.
			bool stageVisible = _stageVm.IsStageRedMarkNotificationIcon() == true 
				|| _questVm.IsAllRewardBoxRedMarkCheck() == true || _questVm.IsAllLicenseRedMarkCheck() == true ? true : false;
			bool bResult = stageVisible == true ? true : false;
			_worldMapRedMark.SetActive(bResult);
		}

		public void SetRedMarkNotification_TackleBox()
		{
			// The capsule check feeds the bucket flag, and any one of the three tackle categories
			// lights the tackle box mark.
			bool bLure = _inventoryVm.IsLureRedMarkNotificationIcon();
			bool bLine = _inventoryVm.IsLineRedMarkNotificationIcon();
			bool bBucket = _inventoryVm.IsCapsuleRedMarkNotificationIcon();
			bool bResult = bLure == true || bLine == true || bBucket == true ? true : false;
			_tackleboxRedMark.SetActive(bResult);
		}

		public void SetRedMarkNotification_SideAndBottomMenu()
		{
			// activeInHierarchy is false when a mark's parent is inactive, even if the mark itself
			// was set active, so a hidden parent also clears the side and bottom marks. Example:
			// with only the archive mark active, both the side and bottom marks turn on.
			bool managementVisible = _managementRedMark.activeInHierarchy;
			bool archiveVisible = _archiveRedMark.activeInHierarchy;
			bool aquariumVisible = _aquariumRedMark.activeInHierarchy;

			bool isVisible = managementVisible == true || archiveVisible == true || aquariumVisible == true ? true : false;
			_sideMenuRedMark.SetActive(isVisible);
			_bottomMenuRedMark.SetActive(isVisible);
		}
		#endregion
	}
}
