/*
 * Runs the bottom bar of the player info area. Awake wires every button, and Show pulls the player
 * and inventory view models from the container. Show also draws the equipped rod and reel slots
 * and swaps the menu and back buttons by the current screen. Hide undoes both subscriptions, so
 * Show must run before Hide, because Hide uses the inventory view model that Show resolves. Menu,
 * world map and tackle box clicks go to the owner through the public callbacks.
 */
using System;
using BaseFrame;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
	/// <summary>
	/// 하단에 표기하는 유저 정보입니다.
	/// </summary>
	public class BaseInfoBottomViewController : ViewController
	{
		[SerializeField] private Button _backButton;
		[SerializeField] private Button _menuButton;
		[SerializeField] private Button _worldMapButton;
		[SerializeField] private Button _tackleBoxButton;
		[SerializeField] private BaseInfoQuickSlotViewController _rodQuickSlotViewController;
		[SerializeField] private BaseInfoQuickSlotViewController _reelQuickSlotViewController;

		private InventoryViewModel _inventoryVm;
		private PlayerViewModel _playerVm;
		public Action<BF_Enum.eGameUi> HandleClickCommon;
		public Action HandleClickMenu;

		protected override void Awake()
		{
			base.Awake();

			_backButton.onClick.AddListener(() =>
			{
				BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
				BF_Singleton_MonoBehaviour<UiNavigation>.Instance.DidInputBack();
				BF_Singleton<BF_Sound>.Instance.PlayBgm();
			});

			_menuButton.onClick.AddListener(() =>
			{
				BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
				HandleClickMenu.CallSafe();
			});

			_worldMapButton.onClick.AddListener(() => { HandleClickCommon.CallSafe(BF_Enum.eGameUi.WorldMap_Ui); });

			_tackleBoxButton.onClick.AddListener(() => { HandleClickCommon.CallSafe(BF_Enum.eGameUi.TackleBox_Ui); });

			// Both quick slots open the tackle box on the matching tab, then close the base info
			// menu.
			_rodQuickSlotViewController.HandleClick = () =>
			{
				BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
				UiNavigation.PushGameUi(BF_Enum.eGameUi.TackleBox_Ui, TackleBox_Ui.URI.Rod.ToString());
				BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.BaseInfoUiMenuClose();
			};

			_reelQuickSlotViewController.HandleClick = () =>
			{
				BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
				UiNavigation.PushGameUi(BF_Enum.eGameUi.TackleBox_Ui, TackleBox_Ui.URI.Reel.ToString());
				BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.BaseInfoUiMenuClose();
			};
		}

		public override void Show()
		{
			base.Show();
			
			// The view models are resolved on every Show. The item subscription here is paired
			// with the unsubscribe in Hide.
			_playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
			_inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
			_inventoryVm.SubscribeChangeItem(OnSubscribeItem);
			// Draws the slots right away so they are correct before any item change arrives.
			OnSubscribeItem();

			// True only on the in-game screen, where the menu button shows and back hides; every
			// other screen shows back instead.
			var navigationObservable = BF_Singleton_MonoBehaviour<UiNavigation>.Instance.CurrentGameUi
				.Select(x => { return x == BF_Enum.eGameUi.InGame_Ui; });

			DisposableManager.Add(this, navigationObservable.Subscribe(x =>
			{
				_menuButton.gameObject.SetActive(x);
				_backButton.gameObject.SetActive(!x);
			}));
		}

		public override void Hide()
		{
			base.Hide();

			_inventoryVm.UnsubscribeChangeItem(OnSubscribeItem);
			DisposableManager.Disposable(this);
		}

		private void OnSubscribeItem()
		{
			var rodTexture = ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Rod, _inventoryVm.GetUseRod(), 0);
			var reelTexture = ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Reel, _inventoryVm.GetUseReel(), 0);

			// Levels count from each item family's base index: a rod record index of 103 gives 103
			// - 100 + 1 = 4, and a reel index of 200 gives level 1.
			int rodLevel = _inventoryVm.GetUseRodRecord().index - 100 + 1;
			int reelLevel = _inventoryVm.GetUseReelRecord().index - 200 + 1;

			// 에셋에 등록 안 된 아이템이 추가 되어도 캐릭터를 해제와 같은 버그가 발생하지 않도록 예외 처리 추가 #971 
			var dict = BF_Table.Instance.GetTblItem();
			// The upgrade mark is set only when the item table has an entry one index above the
			// equipped record and that next item's gold price is no more than the player's gold;
			// with no next entry it stays false.
			bool isRodUpgradable = false;
			if (dict.ContainsKey(_inventoryVm.GetUseRodRecord().index + 1))
			{
				isRodUpgradable = BF_Table.Instance.GetTblItem(_inventoryVm.GetUseRod() + 1).priceGold <= _playerVm.Gold.Value;
			}
			
			bool isReelUpgradable = false;
			if (dict.ContainsKey(_inventoryVm.GetUseReelRecord().index + 1))
			{
				isReelUpgradable = BF_Table.Instance.GetTblItem(_inventoryVm.GetUseReel() + 1).priceGold <= _playerVm.Gold.Value;
			}

			_rodQuickSlotViewController.SetInfo(rodTexture, rodLevel, isRodUpgradable);
			_reelQuickSlotViewController.SetInfo(reelTexture, reelLevel, isReelUpgradable);
		}
	}
}
